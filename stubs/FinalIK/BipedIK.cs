// Stand-in for the FinalIK asset's BipedIK: the solver weights that the scripts read and write; no bones are solved.
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class BipedIK : MonoBehaviour
	{
		public BipedIKSolvers solvers = new BipedIKSolvers();
	}

	[System.Serializable]
	public class BipedIKSolvers
	{
		public IKSolverLookAt lookAt = new IKSolverLookAt();
		public IKSolverLimb rightHand = new IKSolverLimb();
		public IKSolverLookAt spine = new IKSolverLookAt();
	}

	[System.Serializable]
	public class IKSolverLookAt
	{
		public float IKPositionWeight;
		public float headWeight;
	}

	[System.Serializable]
	public class IKSolverLimb
	{
		public float IKPositionWeight;
		public float IKRotationWeight;
	}
}
