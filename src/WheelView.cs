/*
 * Holds the serialized references for the wheel: the item root, the node prefab, the ad and
 * diamond buttons, and their texts. It exposes them through read-only properties so other code can
 * fill and wire them. SetBtnShow is its only behavior.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class WheelView : MonoBehaviour
	{
		[SerializeField] private Transform m_WheelItemRoot;
		[SerializeField] private Text m_AdWheelBtnText;
		[SerializeField] private WheelNode m_NodePrefeb;
		[SerializeField] private Text m_DiamondCostText;
		[SerializeField] private Button m_AdWheelBtn;
		[SerializeField] private Button m_DiamondBtn;

		public Transform WheelItemRoot
		{
			get { return m_WheelItemRoot; }
		}

		public Text AdWheelBtnText
		{
			get { return m_AdWheelBtnText; }
		}

		public WheelNode NodePrefeb
		{
			get { return m_NodePrefeb; }
		}

		public Text DiamondCostText
		{
			get { return m_DiamondCostText; }
		}

		public Button AdWheelBtn
		{
			get { return m_AdWheelBtn; }
		}

		public Button DiamondBtn
		{
			get { return m_DiamondBtn; }
		}

		public void Init()
		{
		}

		/// <summary>
		/// The ad and diamond buttons are always shown or hidden together, and this method cannot
		/// show one without the other.
		/// </summary>
		public void SetBtnShow(bool show)
		{
			m_AdWheelBtn.gameObject.SetActive(show);
			m_DiamondBtn.gameObject.SetActive(show);
		}
	}
}
