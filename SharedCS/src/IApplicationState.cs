/*
 * Queries and controls main-window state, such as whether a report may be shown.
 */
namespace SharedCS
{
    public interface IApplicationState
    {
        bool    MainFormIsInForeground();

        bool    StateOKToDisplayEvaluationReport();
        bool    StateOKToDisplaySinglePassReport();

        void    SetMainFormTaskBarFlashNotificationState(bool flashTaskBar);
    }
}
