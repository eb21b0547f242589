/*
 * Callback that is notified of the new video capture overlay state.
 */
namespace GooglePlayGames.BasicApi.Video
{
    public interface CaptureOverlayStateListener
    {
        void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState);
    }
}
