/*
 * Serializable enum whose three members share the names of Unity's 2D joint components.
 */
using System;
using UnityEngine;

[Serializable]
public enum JointType
{
	/// <summary>
	/// Value 0, so an unassigned JointType defaults to DistanceJoint2D.
	/// </summary>
	DistanceJoint2D,
	HingeJoint2D,
	SpringJoint2D
}
