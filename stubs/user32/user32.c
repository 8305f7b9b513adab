/*
 * Stand-in for the four system-menu calls of Windows' user32.dll that VideoForm, ImageControl
 * and SubtitleWindow make. Windows is the host and is not rebuilt: this keeps a count of system
 * menu items per window, seven to start, that RemoveMenu at a valid position lowers.
 */
#include <stddef.h>

#define MAX_MENUS 1024
#define FIRST_ITEM_COUNT 7

struct system_menu {
    void *window;
    int item_count;
};

static struct system_menu menus[MAX_MENUS];
static int menus_used;

static struct system_menu *menu_of_handle(void *menu)
{
    struct system_menu *m = (struct system_menu *)menu;
    if (m < menus || m >= menus + menus_used)
        return NULL;
    return m;
}

/* The handle is the window's own menu, made on the first call for that window. */
void *GetSystemMenu(void *window, int revert)
{
    (void)revert;
    for (int i = 0; i < menus_used; i++)
        if (menus[i].window == window)
            return &menus[i];
    if (menus_used == MAX_MENUS)
        return NULL;
    menus[menus_used].window = window;
    menus[menus_used].item_count = FIRST_ITEM_COUNT;
    return &menus[menus_used++];
}

int GetMenuItemCount(void *menu)
{
    struct system_menu *m = menu_of_handle(menu);
    return m ? m->item_count : -1;
}

int RemoveMenu(void *menu, int position, int flags)
{
    struct system_menu *m = menu_of_handle(menu);
    (void)flags;
    if (m == NULL || position < 0 || position >= m->item_count)
        return 0;
    m->item_count--;
    return 1;
}

int DrawMenuBar(void *window)
{
    (void)window;
    return 1;
}
