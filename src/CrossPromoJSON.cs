/*
 * Shape that JsonUtility fills from the cross-promotion response: one big and several small
 * products, plus rate_condition.
 */
using UnityEngine;

[System.Serializable]
public class CrossPromoJSON
{
	public ProductGroup smart_more_app;
	public NumberLevelPassRate number_level_passed_to_rate;

	[System.Serializable]
	public class Product
	{
		public string url;
		public string image;

		public bool isLoaded()
		{
			// Loaded means both url and image are non-empty.
			return !string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(image);
		}
	}

	[System.Serializable]
	public class ProductGroup
	{
		public Product big_ad;
		public Product[] small_ad;
	}

	[System.Serializable]
	public class NumberLevelPassRate
	{
		public int rate_condition;
	}
}
