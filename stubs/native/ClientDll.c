/* Stands in for ClientDll.dll, the sample library that the test scene's Test_TestBehaviour calls
 * through DllWrapper.add: the sum of x and y is returned and handed to both callbacks, with the
 * sum written out as text ("x + y"). */
#include <stdio.h>

typedef void (*AfterAddOperation)(int result, const char *pText, int len);

/* DllWrapper.AddParam */
typedef struct {
	int x;
	int y;
	AfterAddOperation afterAddOperation;
	AfterAddOperation afterAddOperation2;
} AddParam;

int add(AddParam *param)
{
	char text[32];
	int result = param->x + param->y;
	int len = snprintf(text, sizeof text, "%d + %d", param->x, param->y);
	if (param->afterAddOperation != NULL)
		param->afterAddOperation(result, text, len);
	if (param->afterAddOperation2 != NULL)
		param->afterAddOperation2(result, text, len);
	return result;
}
