/*
 * Value types describing a stage background: the asset-bundle labels of its front and ground
 * materials plus the grid's two colors.
 */
using UnityEngine;

namespace Battle {
	public struct StageBGData
	{
		public int frontMaterialABLabel;	//前景素材アセットラベル	
		public int groundMaterialABLabel;	//地面素材アセットラベル
		public GRIDCOLOR_DATA gridColorData;//ｸﾞﾘｯﾄﾞ色

        public StageBGData(int asset_BG_front, int asset_BG_floor, GRIDCOLOR_DATA colorData)
		{
			frontMaterialABLabel = asset_BG_front;
			groundMaterialABLabel = asset_BG_floor;
            gridColorData = colorData;
		}
	}// BGDATA

    public struct GRIDCOLOR_DATA
    {
        public Color offColor;
        public Color onColor;

        /// <summary>
        /// Both colors are built from RGB parts, so their alpha is Unity's default of 1;
        /// GridTouchOFF applies offColor and GridTouchON applies onColor.
        /// </summary>
        public GRIDCOLOR_DATA(float gridOffR, float gridOffG, float gridOffB, float gridOnR, float gridOnG, float gridOnB)
        {
            offColor = new Color(gridOffR, gridOffG, gridOffB);
            onColor = new Color(gridOnR, gridOnG, gridOnB);
        }
    } // GRIDCOLOR_DATA;

}
