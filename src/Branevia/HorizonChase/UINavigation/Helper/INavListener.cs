/*
 * Declares eleven callbacks a navigation listener must implement: one each for the four
 * directions, confirm, cancel, option, extra, start and both bumpers.
 */
namespace Branevia.HorizonChase.UINavigation.Helper
{
    /// <summary>
    /// Receives the navigation inputs of a NavActionSet.
    /// </summary>
    public interface INavListener
    {
        void OnNavUp();
        void OnNavDown();
        void OnNavLeft();
        void OnNavRight();
        void OnNavConfirm();
        void OnNavCancel();
        void OnNavOption();
        void OnNavExtra();
        void OnNavStart();
        void OnNavLeftBumper();
        void OnNavRightBumper();
    }
}
