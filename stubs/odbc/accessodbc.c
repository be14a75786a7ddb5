/* Stand-in for the Access ODBC driver "Microsoft Access Driver (*.mdb)", which can't be had
 * here. It rewrites the connection string that DBEngine builds to one that Debian's SQLite ODBC
 * driver reads (NoCreat=1;Database=<Dbq with \ turned into />) and hands it on to that driver,
 * which this library is linked against, so every other ODBC call reaches the SQLite driver.
 * Pwd is ignored: the SQLite file has no password. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

typedef short SQLRETURN;
typedef void *SQLHANDLE;
#define SQL_NTS (-3)

typedef SQLRETURN (*DriverConnect)(SQLHANDLE, SQLHANDLE, unsigned char *, short, unsigned char *, short, short *, unsigned short);

SQLRETURN SQLDriverConnect(SQLHANDLE hdbc, SQLHANDLE hwnd, unsigned char *in, short inLen,
                           unsigned char *out, short outMax, short *outLen, unsigned short completion)
{
    char sIn[4096], sOut[4200] = "NoCreat=1;Database=";
    size_t len = inLen == SQL_NTS ? strlen((char *)in) : (size_t)inLen;
    snprintf(sIn, sizeof sIn, "%.*s", (int)len, (char *)in);
    for (char *p = strtok(sIn, ";"); p != NULL; p = strtok(NULL, ";")) {
        if (strncasecmp(p, "Dbq=", 4) == 0) {
            for (char *c = p + 4; *c; c++) if (*c == '\\') *c = '/';
            strcat(sOut, p + 4);
            break;
        }
    }
    DriverConnect next = (DriverConnect)dlsym(RTLD_NEXT, "SQLDriverConnect");
    return next(hdbc, hwnd, (unsigned char *)sOut, SQL_NTS, out, outMax, outLen, completion);
}
