/*
 * Stand-in for the Futronic reader's ftrScanAPI.dll: the functions that
 * BiometricDeviceServiceImpl calls, built to libftrScanAPI.so beside the program.
 * The device is present when the environment variable FTRSCAN_IMAGE names a path. A finger is
 * on the reader while a grey PGM (P5, 8 bit) file lies at that path; a frame reads the file and
 * removes it (the finger is lifted). Write the file elsewhere and rename it into place.
 * Rows are padded to a multiple of 4 bytes, as the program copies Stride x Height.
 */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FTR_ERROR_EMPTY_FRAME 536870912

typedef struct { int width, height, size; } image_size;
typedef struct { char path[4096]; int width, height, padded; } device;

void *ftrScanOpenDevice(void) {
	const char *path = getenv("FTRSCAN_IMAGE");
	if (path == NULL || *path == '\0')
		return NULL;
	device *d = calloc(1, sizeof(device));
	strncpy(d->path, path, sizeof(d->path) - 1);
	return d;
}

void ftrScanCloseDevice(void *handle) {
	free(handle);
}

int ftrScanSetDiodesStatus(void *handle, unsigned char green, unsigned char red) {
	return handle != NULL;
}

/* Opens the PGM at the device's path and reads its header; NULL when there is none. */
static FILE *open_image(device *d) {
	FILE *f = fopen(d->path, "rb");
	int max;
	if (f == NULL)
		return NULL;
	if (fscanf(f, "P5 %d %d %d", &d->width, &d->height, &max) != 3 || max > 255 || d->width <= 0 || d->height <= 0) {
		fclose(f);
		return NULL;
	}
	fgetc(f);
	d->padded = (d->width + 3) & ~3;
	return f;
}

int ftrScanIsFingerPresent(void *handle, void *frame_parameters) {
	FILE *f = open_image(handle);
	if (f == NULL)
		return 0;
	fclose(f);
	return 1;
}

int ftrScanGetImageSize(void *handle, image_size *size) {
	device *d = handle;
	FILE *f = open_image(d);
	if (f == NULL)
		return 0;
	fclose(f);
	size->width = d->padded;
	size->height = d->height;
	size->size = d->padded * d->height;
	return 1;
}

int ftrScanGetFrame(void *handle, unsigned char *buffer, void *frame_parameters) {
	device *d = handle;
	int width = d->width, height = d->height, padded = d->padded;
	FILE *f = open_image(d);
	if (f == NULL || d->width != width || d->height != height) {
		if (f != NULL)
			fclose(f);
		errno = FTR_ERROR_EMPTY_FRAME;
		return 0;
	}
	memset(buffer, 0, (size_t) padded * height);
	for (int y = 0; y < height; y++)
		if (fread(buffer + (size_t) y * padded, 1, width, f) != (size_t) width)
			break;
	fclose(f);
	remove(d->path);
	return 1;
}
