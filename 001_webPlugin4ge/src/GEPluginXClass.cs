/*
 * Declares a managed class that stands for a COM control registered under the class ID in its Guid
 * attribute. No method has a managed body: each is an extern with InternalCall, so the runtime
 * sends the call to the COM object under its DispId. Strings go over as BSTR, and object arguments
 * and results go over as VARIANT. Callers subscribe to the extern events to receive notifications
 * raised through the source interface named in ComSourceInterfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace webPlugin4ge
{
	/// <summary>
	/// ComImport with the Guid makes `new GEPluginXClass()` create the COM object registered under
	/// that class ID. ClassInterfaceType.None means the class exposes only the interfaces it lists.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	[Guid("CA538B16-F9BB-44A6-96FB-5C487C12869E")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("webPlugin4ge.IGEPluginXEvents\0\0")]
	public class GEPluginXClass : IGEPluginX, GEPluginX, IGEPluginXEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(219)]
		public virtual extern void openFile([In] [MarshalAs(UnmanagedType.BStr)] string aFilename);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(202)]
		public virtual extern void setLayer([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] int Value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(205)]
		public virtual extern void setViewParams([In] [MarshalAs(UnmanagedType.BStr)] string Params);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(207)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object getViewParams();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(208)]
		public virtual extern void loadKml([In] [MarshalAs(UnmanagedType.Struct)] object kmldata);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(213)]
		public virtual extern void sendKeys([In] [MarshalAs(UnmanagedType.BStr)] string Keys);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(215)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object getPointOnTerrain([In] int X, [In] int Y);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(210)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object findMap([In] [MarshalAs(UnmanagedType.BStr)] string queryText);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(216)]
		public virtual extern void setValue([In] [MarshalAs(UnmanagedType.BStr)] string Param, [In] double Value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(220)]
		public virtual extern void decValue([In] [MarshalAs(UnmanagedType.BStr)] string Param, [In] double Value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(221)]
		public virtual extern void incValue([In] [MarshalAs(UnmanagedType.BStr)] string Param, [In] double Value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(222)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object isReady();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(223)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object streamingProgressPercentage();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(224)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object writeKml([In] [MarshalAs(UnmanagedType.Struct)] object Name, [In] [MarshalAs(UnmanagedType.Struct)] object KML);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(225)]
		public virtual extern void setFeature([In] [MarshalAs(UnmanagedType.BStr)] string uri, [In] int Visible);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(226)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object getViewExtents();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(206)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object saveImage([In] [MarshalAs(UnmanagedType.BStr)] string filename);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(227)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object getParamValue([In] [MarshalAs(UnmanagedType.BStr)] string Param);

		/// <summary>
		/// These events have extern accessors, so the runtime, not code in this class, supplies
		/// what adding or removing a handler does.
		/// </summary>
		public virtual extern event IGEPluginXEvents_OnActivateEventHandler OnActivate;

		public virtual extern event IGEPluginXEvents_OnClickEventHandler OnClick;

		public virtual extern event IGEPluginXEvents_OnCreateEventHandler OnCreate;

		public virtual extern event IGEPluginXEvents_OnDblClickEventHandler OnDblClick;

		public virtual extern event IGEPluginXEvents_OnDestroyEventHandler OnDestroy;

		public virtual extern event IGEPluginXEvents_OnDeactivateEventHandler OnDeactivate;

		public virtual extern event IGEPluginXEvents_OnKeyPressEventHandler OnKeyPress;

		public virtual extern event IGEPluginXEvents_OnPaintEventHandler OnPaint;

		public virtual extern event IGEPluginXEvents_OnInitEventHandler OnInit;
	}
}
