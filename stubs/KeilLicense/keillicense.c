/*
 * Stand-in for the native Keil licence library (KeilLicense.dll) that part 036's CyKeilDllLoader
 * calls. It is outside code no registry serves. The licence side stays in force: this stand-in holds
 * no licences and refuses every licence code; it makes no key. Only the computer ID is real work:
 * it is taken from this machine's /etc/machine-id (else its host name).
 * Built by KeilLicense.targets with gcc into bin/libkeillicense.so (mapped by cykeillic.exe.config).
 */
#include <stdio.h>
#include <string.h>
#include <unistd.h>

static void copy_text(char *buf, int size, const char *text)
{
    if (buf != NULL && size > 0)
    {
        snprintf(buf, (size_t)size, "%s", text);
    }
}

/* The computer ID, "XXXXX-XXXXX" (upper-case hex of the machine id). 0 on success. */
int KlcGetComputerId(char *buf, int size)
{
    char id[64] = "";
    char cid[12];
    unsigned long hash = 5381;
    FILE *f = fopen("/etc/machine-id", "r");
    if (f != NULL)
    {
        if (fgets(id, sizeof id, f) == NULL)
        {
            id[0] = '\0';
        }
        fclose(f);
    }
    if (id[0] == '\0' && gethostname(id, sizeof id) != 0)
    {
        return 1;
    }
    for (const char *p = id; *p != '\0' && *p != '\n'; p++)
    {
        hash = hash * 33 + (unsigned char)*p;
    }
    if (size < (int)sizeof cid)
    {
        return 2;
    }
    snprintf(cid, sizeof cid, "%05lX-%05lX", (hash >> 20) & 0xFFFFF, hash & 0xFFFFF);
    copy_text(buf, size, cid);
    return 0;
}

/* Adding a licence code: always refused. Nonzero with the reason in msg. */
int KlcAddLicense(const char *code, char *msg, int msgSize)
{
    (void)code;
    copy_text(msg, msgSize, "the licence code was refused (no Keil licence service on this machine)");
    return 1;
}

/* The number of licensed products: none. */
int KlcGetProductCount(void)
{
    return 0;
}

/* The product at index: name, licence code and support end date. Nonzero when there is none. */
int KlcGetProduct(int index, char *name, char *license, char *supportEnd, int size)
{
    (void)index;
    copy_text(name, size, "");
    copy_text(license, size, "");
    copy_text(supportEnd, size, "");
    return 1;
}
