/*
 * Knife state that raises the blade model, not the whole view, until its y reaches
 * GetMaxHeightPos, then clamps it there and switches to MoveForward.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
	public class KnifeStateMoveUp : KnifeState 
	{
		private KnifeController.KnifeMoveParam m_MoveParam;
		private KnifeView m_View;

		private Vector3 m_MoveDeltaPos = Vector3.zero;
		private Vector3 m_MoveTopPos = Vector3.zero;
		
		public KnifeStateMoveUp(KnifeStateID stateEnum) : base(stateEnum)
		{
		}

		public override void Enter(IKnifeStateHandler handler)
		{
			if (m_MoveParam == null)
			{
				m_MoveParam = handler.GetMoveParam();
			}
			if (m_View == null)
			{
				m_View = handler.GetView();
			}
		}
		
		public override void Exit(IKnifeStateHandler handler)
		{
		}
		
		public override void Execute(IKnifeStateHandler handler, float dt)
		{
			if (m_View.KinfeModel.position.y < m_MoveParam.GetMaxHeightPos())
			{
				m_MoveDeltaPos.y = m_MoveParam.GetMoveDownSpeed() * Time.fixedDeltaTime;
				m_View.KinfeModel.transform.position += m_MoveDeltaPos;
			}
			else
			{
				// Snapping to the limit removes any overshoot from the last step, so MoveForward
				// always starts from the same height; x and z are kept as they are.
				m_MoveTopPos.x = m_View.KinfeModel.position.x;
				m_MoveTopPos.y = m_MoveParam.GetMaxHeightPos();
				m_MoveTopPos.z = m_View.KinfeModel.position.z;
				m_View.KinfeModel.transform.position = m_MoveTopPos;
				
				handler.SetState(KnifeStateID.MoveForward);
			}
		}
	}
}
