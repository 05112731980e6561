/*
 * Single-method contract for anything that produces a report.
 */
namespace SharedCS
{
    public interface IReportGenerator
    {
        void    Generate();
    }
}
