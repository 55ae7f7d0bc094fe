/* Stand-in for Shlwapi.dll: AssocQueryString answers the executable associated with an extension
 * from the associations table (extension, executable path). Strings are UTF-16, as Windows has
 * them; an extension with no association gives 0 characters. */
#include <stdint.h>
#include "win32stub.h"

#define S_OK 0
#define S_FALSE 1
#define E_POINTER ((int)0x80004003)
#define HRESULT_NO_ASSOCIATION ((int)0x80070483)

struct query { char extension[256]; uint16_t executable[4096]; uint32_t length; };

static int same_extension(const char *a, const char *b)
{
    for (; *a && *b; a++, b++)
        if ((*a | 0x20) != (*b | 0x20))
            return 0;
    return *a == *b;
}

static int match_association(char **columns, int count, void *context)
{
    struct query *query = context;
    const unsigned char *s = (const unsigned char *)(count >= 2 ? columns[1] : "");
    if (count < 2 || !same_extension(columns[0], query->extension))
        return 0;
    /* UTF-8 to UTF-16, for characters of up to three bytes. */
    for (query->length = 0; *s && query->length < 4095; query->length++) {
        if (*s < 0x80) {
            query->executable[query->length] = *s++;
        } else if (*s < 0xE0) {
            query->executable[query->length] = ((s[0] & 0x1F) << 6) | (s[1] & 0x3F);
            s += 2;
        } else {
            query->executable[query->length] = ((s[0] & 0x0F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F);
            s += 3;
        }
    }
    return 1;
}

int AssocQueryString(unsigned flags, int str, const uint16_t *assoc, const uint16_t *extra, uint16_t *out, uint32_t *outLength)
{
    struct query query;
    size_t i;
    (void)flags; (void)str; (void)extra;
    for (i = 0; assoc && assoc[i] && i < sizeof query.extension - 1; i++)
        query.extension[i] = assoc[i] < 0x80 ? (char)assoc[i] : '?';
    query.extension[i] = 0;
    if (!table_find("associations", match_association, &query)) {
        *outLength = 0;
        return HRESULT_NO_ASSOCIATION;
    }
    if (!out) {
        *outLength = query.length + 1;
        return S_FALSE;
    }
    if (*outLength < query.length + 1)
        return E_POINTER;
    memcpy(out, query.executable, query.length * sizeof(uint16_t));
    out[query.length] = 0;
    *outLength = query.length + 1;
    return S_OK;
}
