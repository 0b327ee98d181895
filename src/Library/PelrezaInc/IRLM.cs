// The program's own missing interface (first commit: 027 RLMHost implements it): what the RLM
// licence host publishes to other processes over its IPC channel (Port=8345). Handles and licences
// cross the process boundary as longs.
namespace PelrezaInc
{
    public interface IRLM
    {
        void Test();
        long rlm_init(string lfPath, string progPath, string licString);
        int rlm_stat(long handle);
        long rlm_checkout(long handle, string product, string version, int count);
        int rlm_license_stat(long license);
        void rlm_checkin(long license);
        void rlm_close(long handle);
        string rlm_errstring(long handle, long license, byte[] sarray);
        int rlm_get_attr_health(long handle);
        string rlm_license_contract(long license);
        string rlm_license_customer(long license);
        string rlm_license_exp(long license);
        int rlm_license_exp_days(long license);
        int rlm_license_goodonce(long license);
        int rlm_license_hold(long license);
        string rlm_license_hostid(long license);
        string rlm_license_issued(long license);
        string rlm_license_issuer(long license);
        int rlm_license_max_roam(long license);
        int rlm_license_max_share(long license);
        int rlm_license_min_timeout(long license);
        int rlm_license_named_user_count(long license);
        int rlm_license_named_user_min_hours(long license);
        string rlm_license_options(long license);
        string rlm_license_platforms(long license);
        string rlm_license_product(long license);
        int rlm_license_roaming(long license);
        string rlm_license_server(long license);
        int rlm_license_share(long license);
        int rlm_license_soft_limit(long license);
        string rlm_license_start(long license);
        int rlm_license_type(long license);
        int rlm_license_tz(long license);
        string rlm_license_ver(long license);
    }
}
