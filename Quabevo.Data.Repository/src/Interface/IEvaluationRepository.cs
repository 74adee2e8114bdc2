namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// Customer evaluations; no caller uses more than the generic base repository gives.
    /// </summary>
    public interface IEvaluationRepository
    {
    }
}
