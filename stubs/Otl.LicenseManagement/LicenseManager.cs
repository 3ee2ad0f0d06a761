// Stand-in for the OTL licence manager, which can't be had here: it refuses every key.

namespace Otl.LicenseManagement
{
    public enum ActivationStatus { normal, success, invalidActivationKey }
}

namespace Otl.LicenseManagement.Workers
{
    public static class LicenseManager
    {
        public static ActivationStatus DoActivateOfflineKey(string key, out string errorInfo)
        {
            errorInfo = string.Format("The licence key [{0}] was refused.", key);
            return ActivationStatus.invalidActivationKey;
        }
    }
}
