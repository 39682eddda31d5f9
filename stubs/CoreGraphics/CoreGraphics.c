/* Stand-in for the screen capture of macOS's CoreGraphics framework (a device): installed at the
   path of ImageManipulation's DllImport. CGWindowListCreateImage yields a blank image of the asked
   size: a handle to its width and height, two 32-bit integers, which CGImageRelease frees. */
#include <stdint.h>
#include <stdlib.h>

typedef struct { double x, y, width, height; } CGRect;

void *CGWindowListCreateImage (CGRect bounds, uint32_t listOption, uint32_t windowID, uint32_t imageOption)
{
	int32_t *image = malloc (2 * sizeof (int32_t));
	image[0] = (int32_t) bounds.width;
	image[1] = (int32_t) bounds.height;
	return image;
}

void CGImageRelease (void *image)
{
	free (image);
}
