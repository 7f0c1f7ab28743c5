/*
 * Receives the control's outgoing event calls and passes each one to the delegate stored for that
 * event. Every handler method first checks its delegate for null, so an event with no subscriber
 * is ignored. The public fields are the only state the methods share.
 */
using System.Runtime.InteropServices;
using webPlugin4ge;

namespace webPlugin4ge
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IGEPluginXEvents_SinkHelper : IGEPluginXEvents
	{
		public void OnActivate()
		{
			// Invoking a null delegate would throw NullReferenceException, so an event with no
			// handler does nothing.
			if (this.m_OnActivateDelegate != null)
			{
				this.m_OnActivateDelegate();
			}
		}

		public void OnClick()
		{
			if (this.m_OnClickDelegate != null)
			{
				this.m_OnClickDelegate();
			}
		}

		public void OnCreate()
		{
			if (this.m_OnCreateDelegate != null)
			{
				this.m_OnCreateDelegate();
			}
		}

		public void OnDblClick()
		{
			if (this.m_OnDblClickDelegate != null)
			{
				this.m_OnDblClickDelegate();
			}
		}

		public void OnDestroy()
		{
			if (this.m_OnDestroyDelegate != null)
			{
				this.m_OnDestroyDelegate();
			}
		}

		public void OnDeactivate()
		{
			if (this.m_OnDeactivateDelegate != null)
			{
				this.m_OnDeactivateDelegate();
			}
		}

		/// <summary>
		/// Key is passed by ref, so a handler can change the key code and the new value goes back
		/// to the caller of OnKeyPress.
		/// </summary>
		public void OnKeyPress(ref short Key)
		{
			if (this.m_OnKeyPressDelegate != null)
			{
				this.m_OnKeyPressDelegate(ref Key);
			}
		}

		public void OnPaint()
		{
			if (this.m_OnPaintDelegate != null)
			{
				this.m_OnPaintDelegate();
			}
		}

		public void OnInit()
		{
			if (this.m_OnInitDelegate != null)
			{
				this.m_OnInitDelegate();
			}
		}

		/// <summary>
		/// The internal constructor means only code in this assembly can create a sink. It starts
		/// with the cookie at zero and every delegate null.
		/// </summary>
		internal IGEPluginXEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnActivateDelegate = null;
			this.m_OnClickDelegate = null;
			this.m_OnCreateDelegate = null;
			this.m_OnDblClickDelegate = null;
			this.m_OnDestroyDelegate = null;
			this.m_OnDeactivateDelegate = null;
			this.m_OnKeyPressDelegate = null;
			this.m_OnPaintDelegate = null;
			this.m_OnInitDelegate = null;
		}

		/// <summary>
		/// This public int starts at zero and any code can write it; nothing in this class reads
		/// it.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// The delegate fields are public, so the code that owns the sink sets handlers by
		/// assigning them directly.
		/// </summary>
		public IGEPluginXEvents_OnActivateEventHandler m_OnActivateDelegate;

		public IGEPluginXEvents_OnClickEventHandler m_OnClickDelegate;

		public IGEPluginXEvents_OnCreateEventHandler m_OnCreateDelegate;

		public IGEPluginXEvents_OnDblClickEventHandler m_OnDblClickDelegate;

		public IGEPluginXEvents_OnDestroyEventHandler m_OnDestroyDelegate;

		public IGEPluginXEvents_OnDeactivateEventHandler m_OnDeactivateDelegate;

		public IGEPluginXEvents_OnKeyPressEventHandler m_OnKeyPressDelegate;

		public IGEPluginXEvents_OnPaintEventHandler m_OnPaintDelegate;

		public IGEPluginXEvents_OnInitEventHandler m_OnInitDelegate;
	}
}
