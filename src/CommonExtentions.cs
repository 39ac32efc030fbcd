/*
 * Extension methods that collect a component's IResettable components, on its own GameObject or in
 * its children, and copy Unity's untyped result into a typed IResettable array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EscapeEngine.Minigame;
using UnityEngine;
public static class CommonExtentions
{
	public static IResettable[] GetIResettableComponents(this Component c)
	{
		return CommonExtentions.ConvertToArray(c.GetComponents(typeof(IResettable)));
	}
	public static IResettable[] GetIResettableComponentsInChildren(this Component c)
	{
		// Inactive children are skipped unless includeInactive is true.
		return CommonExtentions.GetIResettableComponentsInChildren(c, false);
	}
	public static IResettable[] GetIResettableComponentsInChildren(this Component c, bool includeInactive)
	{
		return CommonExtentions.ConvertToArray(c.GetComponentsInChildren(typeof(IResettable), includeInactive));
	}
	private static IResettable[] ConvertToArray(IList list)
	{
		IResettable[] array = new IResettable[list.Count];
		// CopyTo keeps the list's order; an empty list yields an empty array.
		list.CopyTo(array, 0);
		return array;
	}
}
