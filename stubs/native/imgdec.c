/* Stands in for imgdec.dll, the image decoder behind DllWrapper.UCIDecode/UCIFree. The project
 * ships blank placeholder images as PNG files; nothing is decoded: the result is a blank
 * (all-zero) 32-bit image of the width and height in the PNG's IHDR header, allocated with
 * malloc and freed by UCIFree. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define MAX_SIDE 16384

static uint32_t readBE32(const unsigned char *p)
{
	return ((uint32_t)p[0] << 24) | ((uint32_t)p[1] << 16) | ((uint32_t)p[2] << 8) | p[3];
}

/* Writes the pixel buffer's address to *destPtr, and its row length in bytes, width, height and
 * bits per pixel. Returns 1, or 0 (with a null buffer and zero sizes) when the data is not a
 * PNG. */
int UCIDecode(const unsigned char *buffer, int len, void **destPtr, int *stride, int *w, int *h,
	int *b)
{
	static const unsigned char signature[8] = { 0x89, 'P', 'N', 'G', '\r', '\n', 0x1A, '\n' };
	uint32_t width = 0, height = 0;
	void *pixels = NULL;
	if (buffer != NULL && len >= 24 && memcmp(buffer, signature, 8) == 0
		&& memcmp(buffer + 12, "IHDR", 4) == 0) {
		width = readBE32(buffer + 16);
		height = readBE32(buffer + 20);
		if (width == 0 || height == 0 || width > MAX_SIDE || height > MAX_SIDE)
			width = height = 0;
		else
			pixels = calloc((size_t)width * height, 4);
		if (pixels == NULL)
			width = height = 0;
	}
	if (destPtr != NULL)
		*destPtr = pixels;
	*w = (int)width;
	*h = (int)height;
	*stride = (int)width * 4;
	*b = pixels != NULL ? 32 : 0;
	return pixels != NULL;
}

int UCIFree(void *dst)
{
	free(dst);
	return 1;
}
