/* Stand-in for ole32.dll, the Windows COM runtime, which Mono calls when the core creates a COM object
   (FirewallController: HNetCfg.FwMgr). No COM class is registered here: CoCreateInstance hands back a
   plain object that answers IUnknown and no other interface, so the cast to the firewall's interfaces
   gives null and the firewall counts as disabled. Debian's Mono aborts the whole process when the COM
   creation itself fails, so it succeeds. Built and put on LD_LIBRARY_PATH by .ci/run. */
#include <string.h>

typedef struct { unsigned char bytes[16]; } Guid;
typedef struct Unknown { void **vtable; } Unknown;

/* {00000000-0000-0000-C000-000000000046} */
static const Guid IID_IUnknown = { { 0, 0, 0, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };

static int QueryInterface(Unknown *self, const Guid *iid, void **result)
{
    if (memcmp(iid, &IID_IUnknown, sizeof(Guid)) == 0) {
        *result = self;
        return 0;
    }
    *result = 0;
    return (int)0x80004002; /* E_NOINTERFACE */
}

static unsigned AddRef(Unknown *self) { return 1; }
static unsigned Release(Unknown *self) { return 1; }

static void *vtable[] = { (void *)QueryInterface, (void *)AddRef, (void *)Release };
static Unknown instance = { vtable };

int CoCreateInstance(const Guid *clsid, void *outer, unsigned context, const Guid *iid, void **result)
{
    return QueryInterface(&instance, iid, result);
}
