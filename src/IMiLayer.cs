/*
 * A map layer, known by its layer number and its name.
 */
namespace TeltaTro.RasterEngine.OM
{
    public interface IMiLayer
    {
        int LayerNumber { get; set; }
        string LayerName { get; set; }
    }
}
