/* Stand-in for the native machine-id library Library/UID-DLL.dll, which no repository holds. 045's
   RegisterViewModel calls its one export after a registration (DllImport "Library/UID-DLL.dll", Cdecl,
   int GetBZUID(ref byte memory, int b)): it writes this machine's id as text into memory, at most size bytes
   with the closing NUL, and returns the length written. The id is the MachineGuid value of
   HKLM\SOFTWARE\Microsoft\Cryptography on Windows, elsewhere the contents of /etc/machine-id, trimmed.
   Built as Library/UID-DLL.dll beside the shell on Windows, and as libUID-DLL.so by 045's build elsewhere (README). */
#include <string.h>
#ifdef _WIN32
#include <windows.h>
#ifdef _MSC_VER
#pragma comment(lib, "advapi32.lib")
#endif
#define UID_EXPORT __declspec(dllexport)
#else
#include <stdio.h>
#define UID_EXPORT __attribute__((visibility("default")))
#define __cdecl
#endif

UID_EXPORT int __cdecl GetBZUID(unsigned char *memory, int size)
{
    char id[256];
    int start = 0, end = 0;
    if (memory == NULL || size <= 0) return 0;
#ifdef _WIN32
    HKEY key;
    DWORD type, len = sizeof(id) - 1;
    /* KEY_WOW64_64KEY: a 32-bit process would otherwise read WOW6432Node, which has no MachineGuid. */
    if (RegOpenKeyExA(HKEY_LOCAL_MACHINE, "SOFTWARE\\Microsoft\\Cryptography", 0, KEY_QUERY_VALUE | KEY_WOW64_64KEY, &key) == ERROR_SUCCESS)
    {
        if (RegQueryValueExA(key, "MachineGuid", NULL, &type, (LPBYTE)id, &len) == ERROR_SUCCESS && type == REG_SZ)
            end = (int)len;
        RegCloseKey(key);
    }
#else
    FILE *file = fopen("/etc/machine-id", "r");
    if (file != NULL)
    {
        end = (int)fread(id, 1, sizeof(id) - 1, file);
        fclose(file);
    }
#endif
    id[end] = '\0';
    end = (int)strlen(id);
    while (start < end && (unsigned char)id[start] <= ' ') start++;
    while (end > start && (unsigned char)id[end - 1] <= ' ') end--;
    if (end - start > size - 1) end = start + size - 1;
    memcpy(memory, id + start, end - start);
    memory[end - start] = '\0';
    return end - start;
}
