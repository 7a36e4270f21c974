/// <summary>Builds the int layer masks that Physics takes.</summary>
public static class LayerMaskHelper {

	public static int EverythingBut (params int[] layers) {
		return ~OnlyIncluding(layers);
	}

	public static int OnlyIncluding (params int[] layers) {
		int mask = 0;
		foreach (int layer in layers)
			mask |= 1 << layer;
		return mask;
	}
}
