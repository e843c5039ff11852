/* Stands in for conn.dll, the resource decryptor behind DllWrapper.DoData: the shipped
 * placeholder files are not encrypted, so the output is the input, unchanged. */
#include <stdint.h>
#include <string.h>

/* resultBuffer holds size bytes (LKDefaultDecryptor allocates it with the input's length).
 * Returns the number of bytes written. */
int DoData(const unsigned char *buffer, uint32_t size, unsigned char *resultBuffer)
{
	if (buffer == NULL || resultBuffer == NULL)
		return 0;
	memmove(resultBuffer, buffer, size);
	return (int)size;
}
