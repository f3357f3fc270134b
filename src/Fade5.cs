/*
 * Declares Fade5, a serializable enum with two members, In and Out.
 */
using System;
using UnityEngine;

[Serializable]
public enum Fade5
{
	/// <summary>
	/// In has value 0, so an unassigned Fade5 field reads In.
	/// </summary>
	In,
	Out
}
