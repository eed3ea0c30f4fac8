/*
 * Holds shared Vector2 constants used as positions, sizes and scales across drawing code, plus a
 * squared-distance helper. Every field is static and reads as (0, 0), the struct default, until
 * Init runs, so Init must be called once before any of them are used. The fields are public and
 * writable, so an assignment anywhere changes the value every caller sees.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class VectorStatic
{
    /// <summary>
    /// Vector2 is a struct, so reading a field hands the caller a copy; only assigning the field
    /// itself changes the shared value.
    /// </summary>
    public static Vector2 BottomLeft, V_256,V_1344_780, V_3_12p5, V_30, V_p68, V_p14, V_962_780, V_6p8_29, V_6p8_7, V_1726_780, V_1237_780, V_1451_780, V_384_188, V_442_120, V_130_740, V_p275, V_155_820, V_p35, V_130_920, V_1245_1095, V_1305_1050, V_p25, V_1785_145, V_20p5, V_1720_845, V_1785_845, V_1344_197, V_1_38p4, V_1_24, V_1344_803, V_861_500, V_1827_500, V_3, V_861_197, V_1827_197, V_861_803, V_1827_803, V_858_805, V_p22, V_p24, V_1_6p5, V_1_30, V_858_100, V_130_955, V_190_910, V_130_1095, V_190_1050, V_540_955, V_600_910, V_540_1095, V_600_1050, V_1305_910, V_1245_955, V_1690_145, V_168p5_152, V_294p5_151p5, V_120_170p5, V_50_25, V_957p5_98p5, V_960_600, V_0_350, V_p5, V_0_230, V_200_0, V_42_39, V_196_169;

    /// <summary>
    /// Init overwrites every field with a fresh value, so calling it again restores any that were
    /// changed.
    /// </summary>
    public static void Init()
    {
        BottomLeft = new Vector2(0, 1200);

        // The one-argument Vector2 constructor sets both components, so this is (256, 256). V_30,
        // V_p68 and the other single-number fields likewise hold equal X and Y.
        V_256 = new Vector2(256);
        V_1344_780 = new Vector2(1344, 780);
        V_3_12p5 = new Vector2(3,12.5f);
        V_30 = new Vector2(30);
        V_p68 = new Vector2(0.68f);
        V_p14 = new Vector2(0.14f);
        V_962_780 = new Vector2(962,780);
        V_6p8_29 = new Vector2(6.8f, 29f);
        V_6p8_7 = new Vector2(6.8f, 7);
        V_1726_780 = new Vector2(1726,780);
        V_1237_780 = new Vector2(1237,780);
        V_1451_780 = new Vector2(1451,780);
        V_384_188 = new Vector2(384, 188);
        V_442_120 = new Vector2(442, 120);
        V_130_740 = new Vector2(130, 740);
        V_p275 = new Vector2(0.275f);
        V_155_820 = new Vector2(155, 820);
        V_p35 = new Vector2(0.35f);
        V_130_920 = new Vector2(130, 920);
        V_1245_1095 = new Vector2(1245, 1095);
        V_1305_1050 = new Vector2(1305, 1050);
        // AnnexScore passes this as the draw scale, rendering score text at a quarter of its size
        // on both axes.
        V_p25 = new Vector2(0.25f);
        V_1785_145 = new Vector2(1785, 145);
        V_20p5 = new Vector2(20.5f);
        V_1720_845 = new Vector2(1720, 845);
        V_1785_845 = new Vector2(1785, 845);
        V_1344_197 = new Vector2(1344, 197);
        V_1_38p4 = new Vector2(1, 38.4f);
        V_1_24 = new Vector2(1, 24);
        V_1344_803 = new Vector2(1344, 803);
        V_861_500 = new Vector2(861, 500);
        V_1827_500 = new Vector2(1827, 500);
        V_3 = new Vector2(3);
        V_861_197 = new Vector2(861, 197);
        V_1827_197 = new Vector2(1827, 197);
        V_861_803 = new Vector2(861, 803);
        V_1827_803 = new Vector2(1827, 803);
        V_858_805 = new Vector2(858, 805);
        V_p22 = new Vector2(0.22f);
        V_p24 = new Vector2(0.24f);
        V_1_6p5 = new Vector2(1,6.5f);
        V_1_30 = new Vector2(1, 30);
        V_858_100 = new Vector2(858, 100);
        V_130_955 = new Vector2(130, 955);
        V_190_910 = new Vector2(190, 910);
        V_130_1095 = new Vector2(130, 1095);
        V_190_1050 = new Vector2(190, 1050);
        V_540_955 = new Vector2(540, 955);
        V_600_910 = new Vector2(600, 910);
        V_540_1095 = new Vector2(540, 1095);
        V_600_1050 = new Vector2(600, 1050);
        V_1305_910 = new Vector2(1305, 910);
        V_1245_955 = new Vector2(1245, 955);

        V_1690_145 = new Vector2(1690, 145);

        V_168p5_152 = new Vector2(168.5f, 152);
        V_294p5_151p5 = new Vector2(294.5f, 151.5f);
        V_120_170p5 = new Vector2(120, 170.5f);
        V_50_25 = new Vector2(50, 25);
        V_957p5_98p5 = new Vector2(957.5f, 98.5f);
        V_960_600 = new Vector2(960f, 600);

        V_0_350 = new Vector2(0, 350);
        V_p5 = new Vector2(0.5f);
        V_0_230 = new Vector2(0,230);
        V_200_0 = new Vector2(200, 0);
        V_42_39 = new Vector2(42, 39);
        V_196_169 = new Vector2(196, 169);
    }
    
	/// <summary>
	/// Get the squared distance between two vectors.
	/// </summary>
	/// <param name="v1">The first vector.</param>
	/// <param name="v2">The second vector.</param>
	/// <returns>The squared distance between two vectors.</returns>
	public static float DistanceSquared(Vector2 v1, Vector2 v2)
	{
		// Skips the square root, so it is cheaper than the true distance yet orders distances the
		// same. For example, (0, 0) and (3, 4) give 25, to be compared against a squared radius.
		return (v1.X - v2.X) * (v1.X - v2.X) + (v1.Y - v2.Y) * (v1.Y - v2.Y);
	}
}
