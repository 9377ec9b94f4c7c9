namespace ConsoleHoster.Common.Model
{
    /// <summary>
    /// Marks a model that a <see cref="ConsoleHoster.Common.ViewModel.ViewModelEntityBase{T}"/> can wrap.
    /// </summary>
    public interface IModelEntity
    {
    }
}
