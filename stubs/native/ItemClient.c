/* Stands in for ItemClient.dll, the item client (bag and present centre) that the game hosts
 * through BagViewDllInterface. It keeps the callbacks given to ICDLLInit/ICInit and, when the game
 * shows its bag or present centre (ICSetItemClientVisible), drives them as the item client does:
 * it creates a window in the middle of the host area and draws it (a colour block, an image and
 * a text). The bag it keeps is empty: nothing feeds it goods (the game forwards none to it), so
 * ICGetItemCount answers 0. Structs follow DllWrapper's declarations as Mono
 * marshals them (bool as a 4-byte BOOL, strings as char*, callbacks as cdecl function pointers);
 * the game writes cbSize as 12 and 132, the sizes of the 32-bit Windows layout. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef void *(*ICFuncReadFile)(const char *filename, int32_t *bufLen);
typedef void (*ICFuncFreeFileContent)(void *fileContent);
typedef void (*ICFuncSendData)(uint16_t wMainCmdID, uint16_t wSubCmdID, const unsigned char *data,
	uint16_t wDataSize);
typedef int32_t (*ICFuncCreateWnd)(int32_t parent, int32_t x, int32_t y, int32_t w, int32_t h,
	int32_t captionHeight, int32_t visible, int32_t nExParams, void *exParams);
typedef void (*ICFuncSetPosAndSize)(int32_t wnd, int32_t x, int32_t y, int32_t w, int32_t h);
typedef void (*ICFuncGetPosAndSize)(int32_t wnd, int32_t *px, int32_t *py, int32_t *pw,
	int32_t *ph);
typedef void (*ICFuncSetVisible)(int32_t wnd, int32_t visible);
typedef void (*ICFuncWnd)(int32_t wnd);
typedef void (*ICFuncBeginDraw)(int32_t wnd, int32_t x, int32_t y, int32_t w, int32_t h);
typedef void (*ICFuncDrawImage)(int32_t wnd, const char *imgPath, int32_t x, int32_t y);
typedef int32_t (*ICFuncGetImageSize)(const char *imgPath, int32_t *pw, int32_t *ph);
typedef uint32_t (*ICFuncGetPixelColor)(const char *imgPath, int32_t x, int32_t y);
typedef void (*ICFuncDrawImageClip)(int32_t wnd, const char *imgPath, int32_t dstx, int32_t dsty,
	int32_t dstw, int32_t dsth, int32_t srcx, int32_t srcy, int32_t srcw, int32_t srch);
typedef void (*ICFuncDrawColorBlock)(int32_t wnd, uint32_t color, int32_t x, int32_t y, int32_t w,
	int32_t h);
typedef void (*ICFuncDrawTextBlock)(int32_t wnd, const char *pText, int32_t textLen,
	const char *font, int32_t size, int32_t bold, uint32_t color, int32_t x, int32_t y, int32_t w,
	int32_t h, int32_t hAlign, int32_t vAlign, int32_t underline, int32_t nExParams,
	void *exParams);
typedef void (*ICFuncCalcTextSize)(int32_t wnd, const char *pText, int32_t textLen,
	const char *font, int32_t size, int32_t bold, int32_t *pw, int32_t *ph, int32_t nExParams,
	void *exParams);
typedef void (*ICFuncOpenWindow)(int32_t icwnd, const char *exParams);
typedef void (*ICFuncPlaySoundEffect)(const char *soundFile);

/* DllWrapper.ICDLLInitData */
typedef struct {
	int32_t cbSize;
	ICFuncReadFile funcReadFile;
	ICFuncFreeFileContent funcFreeFileContent;
} ICDLLInitData;

/* DllWrapper.ItemDLLHost */
typedef struct {
	int32_t cbSize;
	int32_t nGameKindID;
	char szResFolder[32];
	int32_t lCellScore;
	int32_t bMatchRoom;
	uint32_t dwFlags;
	uint32_t dwUserID;
	ICFuncSendData funcSendData;
	ICFuncCreateWnd funcCreateWnd;
	ICFuncSetPosAndSize funcSetPosAndSize;
	ICFuncGetPosAndSize funcGetPosAndSize;
	ICFuncSetVisible funcSetVisible;
	ICFuncWnd funcSetCapture;
	ICFuncWnd funcReleaseCapture;
	ICFuncWnd funcDestroyWnd;
	ICFuncBeginDraw funcBeginDraw;
	ICFuncDrawImage funcDrawImage;
	ICFuncGetImageSize funcGetImageSize;
	ICFuncGetPixelColor funcGetPixelColor;
	ICFuncDrawImageClip funcDrawImageClip;
	ICFuncDrawColorBlock funcDrawColorBlock;
	ICFuncDrawTextBlock funcDrawTextBlock;
	ICFuncCalcTextSize funcCalcTextSize;
	ICFuncWnd funcEndDraw;
	ICFuncOpenWindow funcOpenWindow;
	ICFuncPlaySoundEffect funcPlaySoundEffect;
} ItemDLLHost;

#define WIN32_INIT_DATA_SIZE 12
#define WIN32_HOST_SIZE 132

/* ICSetItemClientVisible's ui argument (DllWrapper.SICV_*) */
#define UI_INVENTORY 0
#define UI_PRESENT_CENTER 1
#define UI_COUNT 2

/* hitTest answers (the Win32 HT* codes) */
#define HT_NOWHERE 0
#define HT_CLIENT 1
#define HT_CAPTION 2
#define HT_CLOSE 20

#define EVENT_LBUTTON_UP 4
#define WND_W 360
#define WND_H 200
#define CAPTION_H 24

static ICDLLInitData s_dll;
static ItemDLLHost s_host;
static int s_dllReady = 0;
static int s_hostReady = 0;
static int32_t s_wnd[UI_COUNT];
static int s_visible[UI_COUNT];
static int32_t s_gold = 0;
static int32_t s_crystal = 0;
static double s_kCoin = 0;

/* Item icons of the game's own inventory folder (ResourcePathBuilder.InventoryIcon_*),
 * resolved by the host beside Assets/. */
static const char *const s_image[UI_COUNT] = {
	"inventory/items/GoldCoin.png.lk",
	"inventory/items/item0.png.lk",
};
/* GBK: "背包" (bag), "礼品中心" (present centre) */
static const char *const s_caption[UI_COUNT] = {
	"\xB1\xB3\xB0\xFC",
	"\xC0\xF1\xC6\xB7\xD6\xD0\xD0\xC4",
};

int ICDLLInit(ICDLLInitData *dllInitData)
{
	if (dllInitData == NULL || (dllInitData->cbSize != WIN32_INIT_DATA_SIZE
		&& dllInitData->cbSize != (int32_t)sizeof(ICDLLInitData)))
		return 0;
	if (dllInitData->funcReadFile == NULL || dllInitData->funcFreeFileContent == NULL)
		return 0;
	s_dll = *dllInitData;
	s_dllReady = 1;
	return 1;
}

/* The game calls it again with each scene, with new callbacks; windows already made stay. */
int ICInit(ItemDLLHost *host)
{
	if (!s_dllReady || host == NULL || (host->cbSize != WIN32_HOST_SIZE
		&& host->cbSize != (int32_t)sizeof(ItemDLLHost)))
		return 0;
	if (host->funcCreateWnd == NULL || host->funcGetPosAndSize == NULL
		|| host->funcSetVisible == NULL || host->funcDestroyWnd == NULL
		|| host->funcBeginDraw == NULL || host->funcDrawImage == NULL
		|| host->funcDrawColorBlock == NULL || host->funcDrawTextBlock == NULL
		|| host->funcEndDraw == NULL)
		return 0;
	s_host = *host;
	s_host.szResFolder[sizeof(s_host.szResFolder) - 1] = '\0';
	s_hostReady = 1;
	return 1;
}

static int uiOf(int32_t wnd)
{
	int ui;
	for (ui = 0; ui < UI_COUNT; ++ui)
		if (wnd != 0 && s_wnd[ui] == wnd)
			return ui;
	return -1;
}

static void draw(int ui)
{
	char text[160];
	int32_t wnd = s_wnd[ui];
	if (ui == UI_INVENTORY)
		snprintf(text, sizeof(text), "%s  gold %d  crystal %d  K %.2f", s_caption[ui],
			(int)s_gold, (int)s_crystal, s_kCoin);
	else
		snprintf(text, sizeof(text), "%s  user %u  cell %d", s_caption[ui],
			(unsigned)s_host.dwUserID, (int)s_host.lCellScore);
	s_host.funcBeginDraw(wnd, 0, 0, WND_W, WND_H);
	/* colours are Win32 COLORREF: 0x00BBGGRR */
	s_host.funcDrawColorBlock(wnd, 0x00503018u, 0, 0, WND_W, WND_H);
	s_host.funcDrawImage(wnd, s_image[ui], 16, CAPTION_H + 16);
	s_host.funcDrawTextBlock(wnd, text, (int32_t)strlen(text), "", 14, 1, 0x00FFFFFFu,
		96, CAPTION_H + 16, WND_W - 112, 48, 0, 1, 0, 0, NULL);
	s_host.funcEndDraw(wnd);
}

int ICSetItemClientVisible(int32_t ui, int32_t visible)
{
	if (!s_hostReady || ui < 0 || ui >= UI_COUNT)
		return 0;
	if (!visible) {
		if (s_wnd[ui] != 0)
			s_host.funcSetVisible(s_wnd[ui], 0);
		s_visible[ui] = 0;
		return 1;
	}
	if (s_wnd[ui] == 0) {
		int32_t hx = 0, hy = 0, hw = 0, hh = 0;
		s_host.funcGetPosAndSize(0, &hx, &hy, &hw, &hh);
		s_wnd[ui] = s_host.funcCreateWnd(0, hx + (hw > WND_W ? (hw - WND_W) / 2 : 0),
			hy + (hh > WND_H ? (hh - WND_H) / 2 : 0), WND_W, WND_H, CAPTION_H, 1, 0, NULL);
		if (s_wnd[ui] == 0)
			return 0;
	} else {
		s_host.funcSetVisible(s_wnd[ui], 1);
	}
	s_visible[ui] = 1;
	draw(ui);
	return 1;
}

void ICOnUserInfoChanged(int32_t gold, double kCoin, int32_t crystal)
{
	s_gold = gold;
	s_kCoin = kCoin;
	s_crystal = crystal;
	if (s_hostReady && s_wnd[UI_INVENTORY] != 0 && s_visible[UI_INVENTORY])
		draw(UI_INVENTORY);
}

int32_t ICGetItemCount(int32_t itemID)
{
	(void)itemID;
	return 0;
}

/* A window has a caption bar with a close box at its right end. */
static int32_t hitTest(int32_t wnd, int32_t localX, int32_t localY)
{
	if (uiOf(wnd) < 0 || localX < 0 || localY < 0 || localX >= WND_W || localY >= WND_H)
		return HT_NOWHERE;
	if (localY < CAPTION_H)
		return localX >= WND_W - CAPTION_H ? HT_CLOSE : HT_CAPTION;
	return HT_CLIENT;
}

/* A left click released on the close box hides the window. */
void ICOnMouseEvent(int32_t wnd, int32_t mouseEvent, int32_t localX, int32_t localY)
{
	int ui = uiOf(wnd);
	if (ui < 0 || !s_hostReady)
		return;
	if (mouseEvent == EVENT_LBUTTON_UP && hitTest(wnd, localX, localY) == HT_CLOSE) {
		s_host.funcSetVisible(wnd, 0);
		s_visible[ui] = 0;
	}
}

int ICFinalize(void)
{
	int ui;
	for (ui = 0; ui < UI_COUNT; ++ui) {
		if (s_hostReady && s_wnd[ui] != 0)
			s_host.funcDestroyWnd(s_wnd[ui]);
		s_wnd[ui] = 0;
		s_visible[ui] = 0;
	}
	s_hostReady = 0;
	s_dllReady = 0;
	return 1;
}
