/* Stand-in for the game's native "messiplugin" crypto library: a reversible xorshift stream cipher of its own. */
#include <stdint.h>

/* The 4 key bytes seed a xorshift32 stream; each data byte is xored with the stream and chained with the previous cipher byte. */
static uint32_t seed(const unsigned char *k)
{
	uint32_t s = (k[0] | k[1] << 8 | k[2] << 16 | (uint32_t)k[3] << 24) ^ 0x9E3779B9u;
	return s ? s : 1u;
}

static unsigned char next(uint32_t *s)
{
	uint32_t x = *s;
	x ^= x << 13; x ^= x >> 17; x ^= x << 5;
	*s = x;
	return (unsigned char)(x >> 24);
}

/* out gets in_len + 4 bytes: the key, then the enciphered data. */
void EncDataNative(unsigned char *out, const unsigned char *in, int in_len, unsigned int hash)
{
	uint32_t h = hash * 2654435761u, s;
	unsigned char prev = 0;
	int i;
	for (i = 0; i < 4; i++) out[i] = (unsigned char)(h >> (8 * i));
	s = seed(out);
	for (i = 0; i < in_len; i++) prev = out[4 + i] = (unsigned char)((in[i] ^ next(&s)) + prev);
}

/* size is the input length (key included); out gets size - 4 bytes. */
void DecDataNative(const unsigned char *in, unsigned char *out, int size)
{
	uint32_t s = seed(in);
	unsigned char prev = 0;
	int i;
	for (i = 0; i < size - 4; i++) {
		out[i] = (unsigned char)((unsigned char)(in[4 + i] - prev) ^ next(&s));
		prev = in[4 + i];
	}
}
