/*
 * Knife state that slides the view toward negative x until it reaches moveInMinX, then sends
 * OnKnifeMoveIn and switches to MoveDown.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class KnifeStateMoveIn : KnifeState 
	{
		private KnifeController.KnifeMoveParam m_MoveParam;
		private KnifeView m_View;

		private Vector3 m_MoveDeltaPos = Vector3.zero;
		
		public KnifeStateMoveIn(KnifeStateID stateEnum) : base(stateEnum)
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
			if (m_View.transform.position.x > m_MoveParam.moveInMinX)
			{
				// Each call moves moveInSpeed times the boost speedScale times the fixed timestep,
				// e.g. speed 5, scale 2 and a 0.02 timestep move 0.2 units.
				m_MoveDeltaPos.x = -m_MoveParam.moveInSpeed * TSingleton<BoostSpeedMgr>.S.speedScale * Time.fixedDeltaTime;
				m_View.transform.position += m_MoveDeltaPos;
			}
			else
			{
				TSingleton<EventSystem>.S.Send(EventID.OnKnifeMoveIn);
				handler.SetState(KnifeStateID.MoveDown);
			}
		}
	}
}
