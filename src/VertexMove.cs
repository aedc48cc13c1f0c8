/*
 * Animates the "_Scale" float on this object's material from a given offset down to 0 at a
 * constant rate over a given time. Each StartMove call restarts the animation.
 */
using UnityEngine;
namespace SydaTia.Game {
	public class VertexMove : MonoBehaviour {
		//运动的最大时间
		private float m_MoveMaxTime = 1;
		//最大偏移量
		private float m_MoveMaxOffset = 1;
		private bool m_CanMove = false;
		private bool m_IsMoving = false;
		private float m_MoveTime;
		private float m_MoveAddSpeed;
		private float m_MoveOffset;
		private Material m_Mat;
		public void StartMove(float maxTime, float maxOffset) {
			m_CanMove = true;
			m_MoveMaxTime = maxTime;
			m_MoveMaxOffset = maxOffset;
			//进入过渡状态
			m_MoveAddSpeed = m_MoveMaxOffset / m_MoveMaxTime;
			// Unity's renderer material property gives this renderer its own material instance, so
			// objects sharing the material are unaffected.
			m_Mat = GetComponent<MeshRenderer>().material;
			m_IsMoving = true;
			m_MoveTime = 0;
			m_MoveOffset = m_MoveMaxOffset;
		}
		void Update() {
			if (m_IsMoving) {
				m_MoveTime += Time.deltaTime;
				// The frame that passes the time limit stops without writing, so "_Scale" keeps
				// its last value, which can be slightly above 0.
				if(m_MoveTime > m_MoveMaxTime) {
					m_IsMoving = false;
					return;
				}
				//处于过渡状态，更新数据
				m_MoveOffset -= m_MoveAddSpeed * Time.deltaTime;
				if (m_MoveOffset < 0) {
					m_MoveOffset = 0;
				}
				m_Mat.SetFloat("_Scale", m_MoveOffset);
			}
		}

	}
}
