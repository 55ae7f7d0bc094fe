/* Stand-in for netapi32.dll: NetUserGetInfo (level 4) and NetUserAdd (level 1) on the accounts
 * table that advapi32's LogonUser reads: name, password, uid, then the account's UF_ flags and
 * its privilege (0 guest, 1 user, 2 administrator), both optional (0 and 1). UF_PASSWORD_EXPIRED
 * in the flags marks an expired password. A new account acts as the Linux user of the table's
 * first account. Strings are UTF-16, as Windows has them. Only the local machine is served: a
 * server name (a domain account) is a network path not found. NetApiBufferFree frees what
 * NetUserGetInfo hands back. */
#include <stdint.h>
#include <strings.h>
#include "win32stub.h"

#define ERROR_ACCESS_DENIED 5
#define ERROR_BAD_NETPATH 53
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INVALID_LEVEL 124
#define NERR_UserNotFound 2221
#define NERR_UserExists 2224
#define UF_PASSWORD_EXPIRED 0x800000

struct user_info_1 {
    uint16_t *name, *password;
    uint32_t password_age, priv;
    uint16_t *home_dir, *comment;
    uint32_t flags;
    uint16_t *script_path;
};

/* The USER_INFO_4 layout of Win32.Netapi32; only priv, flags and password_expired are filled. */
struct user_info_4 {
    uint16_t *name, *password;
    uint32_t password_age, priv;
    uint16_t *home_dir, *comment;
    uint32_t flags;
    uint16_t *script_path;
    uint32_t auth_flags;
    uint16_t *full_name, *usr_comment, *parms, *workstations;
    uint32_t last_logon, last_logoff, acct_expires, max_storage, units_per_week;
    uint8_t *logon_hours;
    uint32_t bad_pw_count, num_logons;
    uint16_t *logon_server;
    uint32_t country_code, code_page;
    void *user_sid;
    uint32_t primary_group_id;
    uint16_t *profile, *home_dir_drive;
    uint32_t password_expired;
};

struct lookup { char name[256]; char uid[32]; uint32_t flags, priv; };

/* UTF-16 to UTF-8, for characters of the basic plane; 0 when it does not fit. */
static int to_utf8(const uint16_t *s, char *out, size_t size)
{
    size_t n = 0;
    for (; s && *s; s++) {
        if (n + 4 > size)
            return 0;
        if (*s < 0x80) {
            out[n++] = (char)*s;
        } else if (*s < 0x800) {
            out[n++] = (char)(0xC0 | (*s >> 6));
            out[n++] = (char)(0x80 | (*s & 0x3F));
        } else {
            out[n++] = (char)(0xE0 | (*s >> 12));
            out[n++] = (char)(0x80 | ((*s >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (*s & 0x3F));
        }
    }
    out[n] = 0;
    return 1;
}

static int match_name(char **columns, int count, void *context)
{
    struct lookup *lookup = context;
    if (count < 3 || strcasecmp(columns[0], lookup->name) != 0)
        return 0;
    lookup->flags = count > 3 ? (uint32_t)strtoul(columns[3], NULL, 0) : 0;
    lookup->priv = count > 4 ? (uint32_t)strtoul(columns[4], NULL, 0) : 1;
    return 1;
}

static int first_uid(char **columns, int count, void *context)
{
    if (count < 3)
        return 0;
    snprintf(((struct lookup *)context)->uid, sizeof ((struct lookup *)context)->uid, "%s", columns[2]);
    return 1;
}

int NetUserGetInfo(const uint16_t *server, const uint16_t *user, uint32_t level, void **buffer)
{
    struct lookup lookup;
    struct user_info_4 *info;
    *buffer = NULL;
    if (server && *server)
        return ERROR_BAD_NETPATH;
    if (level != 4)
        return ERROR_INVALID_LEVEL;
    if (!to_utf8(user, lookup.name, sizeof lookup.name) || !table_find("accounts", match_name, &lookup))
        return NERR_UserNotFound;
    info = calloc(1, sizeof *info);
    info->priv = lookup.priv;
    info->flags = lookup.flags;
    info->password_expired = (lookup.flags & UF_PASSWORD_EXPIRED) != 0;
    *buffer = info;
    return 0;
}

int NetApiBufferFree(void *buffer)
{
    free(buffer);
    return 0;
}

int NetUserAdd(const uint16_t *server, uint32_t level, const struct user_info_1 *info, uint32_t *parm_err)
{
    struct lookup lookup = { "", "", 0, 0 };
    char password[1024], path[4096];
    FILE *file;
    *parm_err = 0;
    if (server && *server)
        return ERROR_BAD_NETPATH;
    if (level != 1)
        return ERROR_INVALID_LEVEL;
    if (!to_utf8(info->name, lookup.name, sizeof lookup.name) || !to_utf8(info->password, password, sizeof password)
        || !*lookup.name || strpbrk(lookup.name, "\t\r\n") || strpbrk(password, "\t\r\n")) {
        *parm_err = 1;
        return ERROR_INVALID_PARAMETER;
    }
    if (table_find("accounts", match_name, &lookup))
        return NERR_UserExists;
    table_find("accounts", first_uid, &lookup);
    table_path("accounts", path, sizeof path);
    if (!*lookup.uid || !(file = fopen(path, "a")))
        return ERROR_ACCESS_DENIED;
    fprintf(file, "%s\t%s\t%s\t%u\t%u\n", lookup.name, password, lookup.uid, info->flags, info->priv);
    fclose(file);
    return 0;
}
