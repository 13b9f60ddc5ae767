/*
 * List extension: drops any element at index, then inserts value there.
 */
using System.Collections.Generic;

public static class ClassExtensions
{
	public static void Replace<T> (this List<T> list, int index, T value)
	{
		if (list.Count > index) {
			list.RemoveAt (index);
		}
		list.Insert (index, value);
	}
}
