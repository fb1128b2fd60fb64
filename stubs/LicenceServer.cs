// Stand-in for the maker's licence server, which validates activation data and is not available
// here. It ALWAYS refuses: no activation passes, so the program runs as the demo version.
namespace LicenceServer
{
    public static class LicenceServerStandIn
    {
        public static bool Validate(string p_strActivationData)
        {
            return false;
        }
    }
}
