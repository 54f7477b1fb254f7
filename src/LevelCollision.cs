/*
 * Spatial hash for rectangles. InsertItem maps a rect's extent to 30 by 30 cells and adds the item
 * to the list of every cell it touches. BuildKey turns a world point into its cell key for
 * GetItems, which returns null for a cell with no items.
 */
using UnityEngine;
using System.Collections.Generic;

// For now, not useful
public class BucketItem
{
	public Rect rect;
}

// Minimal stuff for a prototype
public class SoundAreaBucketItem : BucketItem
{
	public ISoundArea payload;
	public SoundAreaBucketItem(Rect r, ISoundArea payload)
	{
		rect = r;
		this.payload = payload;
	}
}

public class GridSpacePartitioner
{
	public const int GRID_SIZE_X = 30;
	public const int GRID_SIZE_Y = 30;
	/// <summary>
	/// Integer division gives 32767, so cell indices stay positive and within 16 bits.
	/// </summary>
	public const int SHIFT = int.MaxValue / 65536; // cuz 0xFFFF = 60K so this is aound 32K and this will give only positive keys
	public const float BIGSHIFT = SHIFT * GRID_SIZE_X;

	public Dictionary<uint, List<BucketItem>> bucketLookup = new Dictionary<uint, List<BucketItem>>();
		
	public void InsertItem(BucketItem item)
	{
		var r = item.rect;
		
		// The shift is added before the uint cast, so truncation acts as floor. For example, xMin
		// -45 gives -1.5 + 32767 = 32765.5, which becomes 32765.
		uint xMin = (uint) (r.xMin / GRID_SIZE_X + SHIFT);
		uint yMin = (uint) (r.yMin / GRID_SIZE_Y + SHIFT);
		uint xMax = (uint) (r.xMax / GRID_SIZE_X + SHIFT);
		uint yMax = (uint) (r.yMax / GRID_SIZE_Y + SHIFT);
		
		for (uint x = xMin; x <= xMax; x++)
		{
			for (uint y = yMin; y <= yMax; y++)
			{
				var key = _BuildKey(x,y);
				AddToBucket(key, item);
			}
		}
	}
	
	public List<BucketItem> GetItems(uint key)
	{
		if (bucketLookup.ContainsKey(key))
		{
			return bucketLookup[key];
		}
		return null;
	}
	
	void AddToBucket(uint key, BucketItem item)
	{
		var list = GetItems(key);
		if (list == null)
		{
			list = new List<BucketItem>();
			bucketLookup[key] = list;
		}
		list.Add(item);	
	}
	
	public uint _BuildKey(uint x, uint y)
	{
		// x fills the low 16 bits and y the high 16 bits.
		return x | (y << 16);
	}

	public uint BuildKey(float x, float y)
	{
		return _BuildKey((uint) (x / GRID_SIZE_X + SHIFT), (uint) (y / GRID_SIZE_Y + SHIFT));
	}
}
