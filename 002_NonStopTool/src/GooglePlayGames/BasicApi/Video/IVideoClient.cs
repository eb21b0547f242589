using System;

namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Only IsCaptureSupported answers directly, and it blocks; every other query reports through a
    /// callback with a ResponseStatus, so check that status before using the value. The unregister
    /// method takes no argument and removes whichever listener is current, so one listener is
    /// tracked at a time. VideoCaptureMode and VideoQualityLevel both use -1 for Unknown.
    /// </summary>
    public interface IVideoClient
    {
        /// <summary>
        /// Attempt to retrieve video capability support information. Returns same data as
        /// get_capture_capabilities.
        /// <param name="callback">The callback to invoke to provide the capabilities of the
        /// video system.</param>
        /// </summary>
        void GetCaptureCapabilities(Action<ResponseStatus, VideoCapabilities> callback);

        /// <summary>
        /// Enter video capture mode. In this state, the user can start broadcasting, stop
        /// broadcasting, or dismiss the overlay.
        /// </summary>
        void ShowCaptureOverlay();

        /// <summary>
        /// Attempt to retrieve most the current video capture state. This may be queried any
        /// time, and returns whether or not video capture is available, and if so, what the
        /// current video capture mode and quality level are.
        /// </summary>
        /// <param name="callback">The callback to invoke to provide the state of the
        /// video system.</param>
        void GetCaptureState(Action<ResponseStatus, VideoCaptureState> callback);

        /// <summary>
        /// Whether or not video capture can currently happen.  This will return true if
        /// video capture is supported on this device.
        /// </summary>
        /// <param name="captureMode">Capture mode.</param>
        /// <param name="callback">The callback to invoke for if there is an error</param>
        void IsCaptureAvailable(VideoCaptureMode captureMode, Action<ResponseStatus, bool> callback);

        /// <summary>
        /// Whether or not video capture is possible with this device. This may return false
        /// if the device does not support the corresponding capture. This is a blocking call.
        /// </summary>
        bool IsCaptureSupported();

        /// <summary>
        /// Registers a CaptureOverlayStateListener which will be notified of state changes.
        /// The caller should hold a reference to the listener and unregister it when
        /// required to avoid leaking any references.
        /// </summary>
        /// <param name="listener">Listener to register.</param>
        void RegisterCaptureOverlayStateChangedListener(CaptureOverlayStateListener listener);

        /// <summary>
        /// Unregisters the current CaptureOverlayStateListener which previously was
        /// registered with RegisterCaptureOverlayStateChangedListener().  Newly registered
        /// listeners will not be notified that they are missing a dismiss event.
        /// </summary>
        void UnregisterCaptureOverlayStateChangedListener();
    }
}
