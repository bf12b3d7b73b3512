/*
 * Declares the handler signature for events carrying a BrushListEventArgs payload.
 */
namespace Melnovan.CBrush
{
    delegate void BrushListEventHandler(object sender, BrushListEventArgs arg);
}
