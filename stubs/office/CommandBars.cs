// Stand-in for office.dll (Microsoft.Office.Core), which no registry serves: the command bar
// types that the add-in uses, with only the members that it and the Visual Studio stand-in call.
// The bars and their controls are kept in memory.
using System;
using System.Collections;

namespace Microsoft.Office.Core
{
	public enum MsoButtonStyle
	{
		msoButtonAutomatic = 0,
		msoButtonIcon = 1,
		msoButtonCaption = 2,
		msoButtonIconAndCaption = 3
	}

	public enum MsoBarPosition
	{
		msoBarLeft = 0,
		msoBarTop = 1,
		msoBarRight = 2,
		msoBarBottom = 3,
		msoBarFloating = 4,
		msoBarPopup = 5,
		msoBarMenuBar = 6
	}

	public enum MsoControlType
	{
		msoControlButton = 1,
		msoControlPopup = 10
	}

	/// <summary>
	/// The host's command bars, found by name.
	/// </summary>
	public class _CommandBars : IEnumerable
	{
		private ArrayList m_Bars = new ArrayList();

		/// <summary>
		/// Throws when no bar has that name.
		/// </summary>
		public CommandBar this[object Index]
		{
			get
			{
				foreach (CommandBar bar in m_Bars)
				{
					if (bar.Name == (string)Index)
					{
						return bar;
					}
				}
				throw new ArgumentException("There is no command bar '" + Index + "'.");
			}
		}

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			CommandBar bar = new CommandBar((string)Name, this);
			m_Bars.Add(bar);
			return bar;
		}

		internal void Remove(CommandBar bar)
		{
			m_Bars.Remove(bar);
		}

		public IEnumerator GetEnumerator()
		{
			return ((ArrayList)m_Bars.Clone()).GetEnumerator();
		}
	}

	public class CommandBar
	{
		private string m_Name;
		private _CommandBars m_Owner;
		private CommandBarControls m_Controls = new CommandBarControls();
		private bool m_Enabled = true;
		private bool m_Visible = false;
		private MsoBarPosition m_Position = MsoBarPosition.msoBarTop;

		internal CommandBar(string name, _CommandBars owner)
		{
			m_Name = name;
			m_Owner = owner;
		}

		public string Name
		{
			get { return m_Name; }
		}

		public string NameLocal
		{
			get { return m_Name; }
		}

		public CommandBarControls Controls
		{
			get { return m_Controls; }
		}

		public bool Enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; }
		}

		public MsoBarPosition Position
		{
			get { return m_Position; }
			set { m_Position = value; }
		}

		public void Delete()
		{
			if (m_Owner != null)
			{
				m_Owner.Remove(this);
			}
		}
	}

	/// <summary>
	/// A bar's controls in order. Enumerates a copy, so a control may be deleted meanwhile.
	/// </summary>
	public class CommandBarControls : IEnumerable
	{
		private ArrayList m_Controls = new ArrayList();

		public int Count
		{
			get { return m_Controls.Count; }
		}

		/// <summary>
		/// Inserts a button or a popup before the 1-based position Before, or at the end.
		/// </summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarControl control;
			if (Type != null && (MsoControlType)Type == MsoControlType.msoControlPopup)
			{
				control = new CommandBarPopup(this);
			}
			else
			{
				control = new CommandBarButton(this);
			}
			int index = (Before == null) ? m_Controls.Count : Math.Min(Convert.ToInt32(Before) - 1, m_Controls.Count);
			m_Controls.Insert(index, control);
			return control;
		}

		internal void Remove(CommandBarControl control)
		{
			m_Controls.Remove(control);
		}

		public IEnumerator GetEnumerator()
		{
			return ((ArrayList)m_Controls.Clone()).GetEnumerator();
		}
	}

	public class CommandBarControl
	{
		private CommandBarControls m_Owner;
		private string m_Caption = "";
		private bool m_BeginGroup = false;

		internal CommandBarControl(CommandBarControls owner)
		{
			m_Owner = owner;
		}

		public string Caption
		{
			get { return m_Caption; }
			set { m_Caption = value; }
		}

		public bool BeginGroup
		{
			get { return m_BeginGroup; }
			set { m_BeginGroup = value; }
		}

		public void Delete(object Temporary)
		{
			m_Owner.Remove(this);
		}
	}

	public class CommandBarButton : CommandBarControl
	{
		private MsoButtonStyle m_Style = MsoButtonStyle.msoButtonAutomatic;
		private stdole.IPictureDisp m_Picture;
		private stdole.IPictureDisp m_Mask;

		internal CommandBarButton(CommandBarControls owner) : base(owner)
		{
		}

		public MsoButtonStyle Style
		{
			get { return m_Style; }
			set { m_Style = value; }
		}

		public stdole.IPictureDisp Picture
		{
			get { return m_Picture; }
			set { m_Picture = value; }
		}

		public stdole.IPictureDisp Mask
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}
	}

	/// <summary>
	/// A menu entry that opens its own bar of controls.
	/// </summary>
	public class CommandBarPopup : CommandBarControl
	{
		private CommandBar m_CommandBar;

		internal CommandBarPopup(CommandBarControls owner) : base(owner)
		{
			m_CommandBar = new CommandBar("", null);
		}

		public CommandBar CommandBar
		{
			get { return m_CommandBar; }
		}
	}
}
