/* Stand-in for the Windows calls that SolreVex's ExplorerControl makes (shell32 SHGetFileInfo,
 * kernel32 GetDriveType and GetVolumeInformation). Mono maps kernel32.dll and shell32.dll here
 * through the dllmap lines of the program's config (src/App.config). */
#include <string.h>
#include <sys/stat.h>

#define DRIVE_NO_ROOT_DIR 1
#define DRIVE_FIXED 3
#define PIXEL_FORMAT_32BPP_ARGB 0x0026200A

/* from libgdiplus, which Mono's System.Drawing uses */
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format,
                                     unsigned char *scan0, void **bitmap);

/* Only the first field of SHFILEINFO is filled. */
typedef struct { void *hIcon; } SHFILEINFO_HEAD;

unsigned int GetDriveType(const char *root)
{
    struct stat st;
    if (root != NULL && stat(root, &st) == 0 && S_ISDIR(st.st_mode))
        return DRIVE_FIXED;
    return DRIVE_NO_ROOT_DIR;
}

/* No volume has a label here: an empty name and success. */
int GetVolumeInformation(const char *root, char *volumeName, unsigned int volumeNameSize,
                         unsigned int *serial, unsigned int *maxComponent, unsigned int *flags,
                         char *fileSystemName, unsigned int fileSystemNameSize)
{
    *serial = *maxComponent = *flags = 0;
    if (volumeName != NULL && volumeNameSize > 0)
        volumeName[0] = '\0';
    if (fileSystemName != NULL && fileSystemNameSize > 0)
        fileSystemName[0] = '\0';
    return 1;
}

/* Every file and folder gets the same blank 16x16 icon, as a libgdiplus bitmap handle,
 * which Mono's Icon.FromHandle accepts. */
void *SHGetFileInfo(const char *path, unsigned int attributes, SHFILEINFO_HEAD *info,
                    unsigned int infoSize, unsigned int flags)
{
    void *bitmap = NULL;
    if (info == NULL || GdipCreateBitmapFromScan0(16, 16, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0)
        return NULL;
    info->hIcon = bitmap;
    return (void *)1;
}
