/* Stand-in for advapi32.dll: LogonUser checks a name and password against the accounts table
 * (name, password, uid) and hands back the account's uid as its token, which Mono's
 * WindowsIdentity takes for the account to act as. The domain is not checked. */
#include <errno.h>
#include <stdint.h>
#include <strings.h>
#include "win32stub.h"

#define ERROR_LOGON_FAILURE 1326

struct logon { const char *user; const char *password; intptr_t token; };

static int match_account(char **columns, int count, void *context)
{
    struct logon *logon = context;
    if (count < 3 || strcasecmp(columns[0], logon->user) != 0 || strcmp(columns[1], logon->password) != 0)
        return 0;
    logon->token = (intptr_t)atol(columns[2]);
    return 1;
}

int LogonUser(const char *user, const char *domain, const char *password, unsigned type, unsigned provider, intptr_t *token)
{
    struct logon logon = { user ? user : "", password ? password : "", 0 };
    (void)domain; (void)type; (void)provider;
    if (table_find("accounts", match_account, &logon)) {
        *token = logon.token;
        return 1;
    }
    *token = 0;
    errno = ERROR_LOGON_FAILURE;
    return 0;
}
