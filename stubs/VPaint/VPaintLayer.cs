// Stands in for VPaint's (vertex painting asset) layer class, which VPaint.cs names as a result.
namespace Valkyrie.VPaint
{
	public class VPaintLayer
	{
	}
}
