/*
 * Holds a symbol's pixel width and height; Symbol.setVariation treats both being zero as no size
 * found.
 */
namespace SWGen {
	struct SymbolSize {
		public int width;
		public int height;
	};
}
