/*
 * Entry point an add-in exposes: initialization with host and mbxname, start-up, shut-down.
 */
using TeltaTro.Types;

namespace TeltaTro.RasterEngine.OM
{
    public interface IMiProfessionalAddIn
    {
        void AddIn_StartUp();

        void Initialize(ITeltaTroPro teltaTroApplication, string mbxname);

        void AddIn_ShutDown();

        IMapBasicApplication ThisApplication { get; set; }
    }
}
