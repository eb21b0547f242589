/*
 * Declares the paint action and blend mode choices, plus two progress records for reporting work;
 * VPaintLayerProgress adds a VPaintLayer result beside the progress value and message.
 */
namespace Valkyrie.VPaint
{
    public enum VPaintActionType
    {
        HueShift,
        Saturation,
        Brightness,
        OpacityAdjustment,
        Contrast,
        TintColor,
    };

    public enum VPaintBlendMode
    {
        Opaque,
        Additive,
        Multiply,
        Overlay,
    };

    public struct VPaintProgress
    {
        public float progress;
        public string message;
    };


    public struct VPaintLayerProgress
    {
        public float progress;
        public string message;
        public VPaintLayer result;
    };

    public interface IVPaintIdentifier
    {
        /// <summary>
        /// Implementers decide what equality means between two identifiers.
        /// </summary>
        bool IsEqualTo(IVPaintIdentifier obj);
    }
}
