namespace TeltaTro.RasterEngine.OM
{
    /// <summary>
    /// A point on the map, in the map's coordinates
    /// </summary>
    public class MiPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
