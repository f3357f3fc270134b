/*
 * Declares Fade4, a serializable enum with two members, In and Out.
 */
using System;
using UnityEngine;

[Serializable]
public enum Fade4
{
	/// <summary>
	/// In has value 0, so an unassigned Fade4 field reads In.
	/// </summary>
	In,
	Out
}
