/*
 * Address book demo derived from NPDisabledFeatureDemo, holding layout values, a 50-contact render
 * cap, contact data, pictures and a scroll view.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo
	{
		#region Variables 

		private float 					m_eachRowHeight 		= 150f;
		private float 					m_eachColumnWidth;
		private int 					m_maxContactsToRender 	= 50;
		private AddressBookContact[] 	m_contactsInfo;
		private Texture[] 				m_contactPictures;
		private GUIScrollView 			m_contactsScrollView;

		#endregion
	}
}
