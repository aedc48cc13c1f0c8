/*
 * Knife state that pushes the view forward along z by one step, then hands control onward. Enter
 * caches the move parameters and view from the handler on first use and records the entry z.
 * Execute steps until z reaches entry z plus GetMoveDeltaZ, then picks MoveDown, or MoveOut if
 * that target lies beyond knifeMaxForwardPos.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class KnifeStateMoveForward : KnifeState 
	{
		private KnifeController.KnifeMoveParam m_MoveParam;
		private KnifeView m_View;
		private float m_ZPosWhenEnterState;

		private Vector3 m_MoveDeltaPos = Vector3.zero;
		
		public KnifeStateMoveForward(KnifeStateID stateEnum) : base(stateEnum)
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

			m_ZPosWhenEnterState = m_View.transform.position.z;

			// Example: entering at z 4 with a delta of 1 and a maximum of 4.5 gives a target of 5,
			// so the knife moves out without stepping.
			if (m_ZPosWhenEnterState + m_MoveParam.GetMoveDeltaZ() > m_MoveParam.knifeMaxForwardPos)
			{
				handler.SetState(KnifeStateID.MoveOut);
				return;
			} 
		}
		
		public override void Exit(IKnifeStateHandler handler)
		{
		}
		
		public override void Execute(IKnifeStateHandler handler, float dt)
		{
			if (m_View.transform.position.z < m_ZPosWhenEnterState + m_MoveParam.GetMoveDeltaZ())
			{
				m_MoveDeltaPos.z = m_MoveParam.moveForwardSpeed * Time.fixedDeltaTime;
				m_View.transform.position += m_MoveDeltaPos;
			}
			else if (m_ZPosWhenEnterState + m_MoveParam.GetMoveDeltaZ() > m_MoveParam.knifeMaxForwardPos)
			{
				handler.SetState(KnifeStateID.MoveOut);
			}
			else
			{
				handler.SetState(KnifeStateID.MoveDown);
			}
			
		}
	}
}
