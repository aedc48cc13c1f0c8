/*
 * Scene component holding the cut point, a second cut point and the blade model, exposed as
 * read/write properties. Init links it to a KnifeController; until then OnDrawGizmos draws
 * nothing, afterwards it draws raycastCount red lines from CutPos along m_CutDir.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class KnifeView : MonoBehaviour 
	{
		[SerializeField]
		private Transform m_CutPos;

		[SerializeField]
		private Transform m_KinfeModel;

		[SerializeField]
		private Transform m_CutPos2;

		private KnifeController m_KnifeController;

		public Transform CutPos
		{
			get
			{
				return m_CutPos;
			}

			set
			{
				m_CutPos = value;
			}
		}

		public Transform KinfeModel
		{
			get
			{
				return m_KinfeModel;
			}

			set
			{
				m_KinfeModel = value;
			}
		}

		public Transform CutPos2
		{
			get
			{
				return m_CutPos2;
			}

			set
			{
				m_CutPos2 = value;
			}
		}

		public void Init(KnifeController controller)
		{
			m_KnifeController = controller;
		}

		void Start () 
		{
			
		}

		void OnDrawGizmos()
		{
			if (m_KnifeController == null)
			{
				return;
			}

			for (int i = 0; i < m_KnifeController.raycastCount; ++i)
			{
				Gizmos.color = Color.red;
                // Lines are 0.2 apart in y: with raycastCount 4 the offsets are -0.4, -0.2, 0 and
                // 0.2, each 100 units long.
                Debug.DrawLine(CutPos.transform.position + new Vector3(0, (i - m_KnifeController.raycastCount / 2f) * 0.2f,
                                   0),
                            CutPos.transform.position + new Vector3(0, (i - m_KnifeController.raycastCount / 2f) * 0.2f, 0) +
                            m_KnifeController.m_CutDir * 100);
			}
		}
	}
}
