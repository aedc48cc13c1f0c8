/*
 * Knife state that carries the view along +x while lifting it, then restores its height and
 * switches to MoveBack. Enter caches the parameters and view, stores the entry y for that restore,
 * sends OnKnifeMoveOut and calls OnFoodCutted once per entry.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class KnifeStateMoveOut : KnifeState 
	{
		private KnifeController.KnifeMoveParam m_MoveParam;
		private KnifeView m_View;

		private float m_InitPosY;

		private Vector3 m_MoveDeltaPos = Vector3.zero;
		
		public KnifeStateMoveOut(KnifeStateID stateEnum) : base(stateEnum)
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

			m_InitPosY = m_View.transform.position.y;
			
			TSingleton<EventSystem>.S.Send(EventID.OnKnifeMoveOut);

			TSingleton<AchievementMgr>.S.OnFoodCutted();
		}
		
		public override void Exit(IKnifeStateHandler handler)
		{
		}
		
		public override void Execute(IKnifeStateHandler handler, float dt)
		{
			if (m_View.transform.position.x < m_MoveParam.moveOutMaxX)
			{
				m_MoveDeltaPos.x = m_MoveParam.moveOutSpeed * TSingleton<BoostSpeedMgr>.S.speedScale * Time.fixedDeltaTime;
				// The rise is 30% of the sideways step: with speed 10, scale 1 and a 0.02
				// timestep, each call moves 0.2 in x and 0.06 in y.
				m_MoveDeltaPos.y = m_MoveParam.moveOutSpeed * 0.3f * TSingleton<BoostSpeedMgr>.S.speedScale * Time.fixedDeltaTime;
				m_View.transform.position += m_MoveDeltaPos;
			}
			else
			{
				handler.SetState(KnifeStateID.MoveBack);
				// Restoring the entry height undoes the accumulated rise so the next state starts
				// level.
				m_View.transform.position = new Vector3(m_View.transform.position.x, m_InitPosY,
				                                        m_View.transform.position.z);
			}
		}
	}
}
