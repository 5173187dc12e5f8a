/*
 * A layer of a map window as the add-in holds it: its number within the window and its name.
 */
namespace TeltaTro.RasterEngine.OM
{
    public class MiLayer : IMiLayer
    {
        public MiLayer(int layerNumber, string layerName)
        {
            LayerNumber = layerNumber;
            LayerName = layerName;
        }

        public int LayerNumber { get; set; }
        public string LayerName { get; set; }
    }
}
