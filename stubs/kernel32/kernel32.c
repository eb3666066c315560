/* Stand-in for the two kernel32 calls that Password.cs makes (GetSystemDefaultLCID,
 * GetLocaleInfo), built as libkernel32.so for Mono off Windows. The ANSI code page comes from
 * the locale environment (LC_ALL, LC_CTYPE, LANG), as Windows takes it from the system locale. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define LOCALE_SYSTEM_DEFAULT 0x0800
#define LOCALE_IDEFAULTANSICODEPAGE 0x1004

static const char *locale_name(void)
{
    const char *names[] = { "LC_ALL", "LC_CTYPE", "LANG" };
    for (int i = 0; i < 3; i++) {
        const char *v = getenv(names[i]);
        if (v && *v)
            return v;
    }
    return "C";
}

static int ansi_code_page(const char *locale)
{
    static const struct { const char *prefix; int cp; } table[] = {
        { "ru", 1251 }, { "uk", 1251 }, { "bg", 1251 }, { "be", 1251 }, { "sr", 1251 },
        { "pl", 1250 }, { "cs", 1250 }, { "sk", 1250 }, { "hu", 1250 }, { "ro", 1250 },
        { "hr", 1250 }, { "sl", 1250 }, { "el", 1253 }, { "tr", 1254 }, { "he", 1255 },
        { "ar", 1256 }, { "lt", 1257 }, { "lv", 1257 }, { "et", 1257 }, { "vi", 1258 },
        { "th", 874 }, { "ja", 932 }, { "zh_CN", 936 }, { "ko", 949 }, { "zh_TW", 950 },
    };
    for (size_t i = 0; i < sizeof table / sizeof table[0]; i++)
        if (strncmp(locale, table[i].prefix, strlen(table[i].prefix)) == 0)
            return table[i].cp;
    return 1252;
}

unsigned int GetSystemDefaultLCID(void)
{
    return LOCALE_SYSTEM_DEFAULT;
}

int GetLocaleInfo(unsigned int locale, unsigned int lcType, char *data, int cchData)
{
    char value[16];
    (void)locale;
    if (lcType != LOCALE_IDEFAULTANSICODEPAGE)
        return 0;
    int length = snprintf(value, sizeof value, "%d", ansi_code_page(locale_name())) + 1;
    if (cchData == 0)
        return length;
    if (data == NULL || cchData < length)
        return 0;
    memcpy(data, value, length);
    return length;
}
