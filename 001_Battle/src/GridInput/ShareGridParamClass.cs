/*
 * Turns a width-by-height cell mask into a list of occupied cells, each with a sequential id and a
 * position relative to an offset pivot. It then shifts those cells by a world origin to give
 * absolute grid positions. The constructor does all the scanning once, and later calls only read
 * the stored list.
 */
using UnityEngine;
using System.Collections.Generic;
using GridInput;
namespace GridInput
{
	public class ShareGridParamClass
	{
		private int gridOffsetX;
		private int gridOffsetZ;
		private ShareGrid baseGrid_C;
		private List<ShareGridData> gridDataList;

		public ShareGridParamClass( int offsetX, int offsetZ, ShareGrid baseGrid)
		{
			gridOffsetX = offsetX;
			gridOffsetZ = offsetZ;
			baseGrid_C = baseGrid;
			gridDataList = new List<ShareGridData>();
			// Ids count only true cells in scan order, x outer and z inner; e.g. a full 2x2 grid
			// with offset (1,1) yields id0 (-1,-1), id1 (-1,0), id2 (0,-1), id3 (0,0).
			int registId = 0;
			for (int i = 0 ; i < baseGrid_C.GetWidth(); i++)
			{
				for ( int t = 0 ; t < baseGrid_C.GetHeight(); t++)
				{
					if ( baseGrid_C.GetBool(i,t) == true )
					{
						ShareGridData work = new ShareGridData(registId, i - gridOffsetX, t - gridOffsetZ);
						gridDataList.Add(work);
						registId++;
					}
				}
			}
		}

		/// <summary>
		/// Returns the stored list itself, so every caller shares the same instance.
		/// </summary>
		public List<ShareGridData> GetShareGridDataList()
		{
			return gridDataList;
		}
		/// <summary>
		/// base位置からのローカルオフセットを加味したHASH値をだす
		/// </summary>
		/// <returns>The current bit list to hash.</returns>
		public List<SHAREGRID_POS> GetBaseOffetShareGridList(Vector3 origin)
		{
			List<SHAREGRID_POS> returnList = new List<SHAREGRID_POS>();
			foreach (ShareGridData data in gridDataList)
			{
				// The casts truncate toward zero, so an origin x of 2.7 gives 2 and -0.5 gives 0
				// before the local offset is added.
				returnList.Add(new SHAREGRID_POS(data.GetRegistId(), (int)origin.x + data.GetLocalX(), (int)origin.z + data.GetLocalZ()));
			}
			
			return returnList;				
		}

		public class ShareGrid
		{
			private int width;
			private int height;
			private bool[] bitData;
			
			public ShareGrid( int w, int h)
			{
				width = w;
				height = h;
				// Cells are stored row by row in z, at index width*z + x; the loops below mark
				// every cell true.
				bitData = new bool[width*height];
				
				for ( int i = 0 ; i < width*height ; i++)
					bitData[i] = false;
				
				for ( int i = 0 ; i < width ; i++)
				{
					for ( int t = 0; t < height; t++ )
					{
						bitData[width*t + i] = true;
					}
				}
				
			}

			public int GetWidth()
			{
				return width;
			}

			public int GetHeight()
			{
				return height;
			}
			
			public bool GetBool( int x, int z)
			{
				// x must lie in 0 to width-1 and z in 0 to height-1 for this index to address the
				// intended cell.
				return bitData[width*z + x];
			}
		}

		public class ShareGridData
		{
			int registId;
			int localX;
			int localZ;

			public ShareGridData( int id, int xOffSet, int zOffSet )
			{
				registId = id;
				localX = xOffSet;
				localZ = zOffSet;
			}

			public int GetLocalX()
			{
				return localX;
			}

			public int GetLocalZ()
			{
				return localZ;
			}
			public Vector3 GetLocalVec()
			{
				return new Vector3( localX, 0, localZ );

			}
			public int GetRegistId()
			{
				return registId;
			}
		}

		public struct SHAREGRID_POS
		{
			public int registId;
			public int gridX;
			public int gridZ;
			public SHAREGRID_POS( int registId, int gridX, int gridZ )
			{
				this.registId = registId;
				this.gridX = gridX;
				this.gridZ = gridZ;
			}
			
		}
		
	}
}
