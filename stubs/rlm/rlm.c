/*
 * Stand-in for rlm.dll, the native client of the Reprise RLM licence server, which cannot be had.
 * Built as librlm.so into out/ (Mono finds it for DllImport("rlm.dll")). Only the calls that
 * Reprise.Rlm's callers make (the licence manager and the RLM host) are here, and it always
 * refuses, as the real library does when no licence server grants a licence: every handle and
 * every checkout carries the status "licence server not up" (9 in Reprise.Rlm's return codes),
 * and a refused licence has no attributes.
 */
#include <stdio.h>
#include <stdlib.h>

#define RLM_SERVER_NOT_UP 9

typedef struct { int stat; } rlm_object;

static rlm_object *refused(void)
{
    rlm_object *o = malloc(sizeof *o);
    if (o) o->stat = RLM_SERVER_NOT_UP;
    return o;
}

static int stat_of(void *o) { return o ? ((rlm_object *)o)->stat : RLM_SERVER_NOT_UP; }

void *rlm_init(const char *lfpath, const char *progpath, const char *licstring) { return refused(); }
int rlm_stat(void *handle) { return stat_of(handle); }
int rlm_get_attr_health(void *handle) { return stat_of(handle); }
void rlm_close(void *handle) { free(handle); }

void *rlm_checkout(void *handle, const char *product, const char *version, int count) { return refused(); }
int rlm_license_stat(void *license) { return stat_of(license); }
void rlm_checkin(void *license) { free(license); }

char *rlm_errstring(void *handle, void *license, char *buffer)
{
    static char message[64];
    char *text = buffer ? buffer : message;
    snprintf(text, 64, "No licence server is up (status %d).", license ? stat_of(license) : stat_of(handle));
    return text;
}

/* The attributes of a licence: a refused one has none. */
#define NO_TEXT(name) char *name(void *license) { return NULL; }
#define NO_NUMBER(name) int name(void *license) { return 0; }
NO_TEXT(rlm_license_contract) NO_TEXT(rlm_license_customer) NO_TEXT(rlm_license_exp)
NO_TEXT(rlm_license_hostid) NO_TEXT(rlm_license_issued) NO_TEXT(rlm_license_issuer)
NO_TEXT(rlm_license_options) NO_TEXT(rlm_license_platforms) NO_TEXT(rlm_license_product)
NO_TEXT(rlm_license_server) NO_TEXT(rlm_license_start) NO_TEXT(rlm_license_ver)
NO_NUMBER(rlm_license_exp_days) NO_NUMBER(rlm_license_goodonce) NO_NUMBER(rlm_license_hold)
NO_NUMBER(rlm_license_max_roam) NO_NUMBER(rlm_license_max_share) NO_NUMBER(rlm_license_min_timeout)
NO_NUMBER(rlm_license_named_user_count) NO_NUMBER(rlm_license_named_user_min_hours)
NO_NUMBER(rlm_license_roaming) NO_NUMBER(rlm_license_share) NO_NUMBER(rlm_license_soft_limit)
NO_NUMBER(rlm_license_type) NO_NUMBER(rlm_license_tz)
