/*
 * Declares the managed COM interop surface for an ActiveX-style control: three enums, a dual
 * interface of commands, an IDispatch events interface, and a managed events interface with one
 * delegate per event. The coclass interface GEPluginX joins the command interface with the managed
 * events, so one variable gives both calls and event subscriptions. Most query methods return a
 * VARIANT as object, so callers must cast or convert each result.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace webPlugin4ge
{
    /// <summary>
    /// Members take the implicit values 0, 1 and 2 in declaration order, and COM sees only these
    /// numbers, so reordering or inserting members changes what each value means to the control.
    /// </summary>
    [Guid("2951FEA1-D9A5-4A52-BFCE-0B095A0C2634")]
    public enum TxMouseButton
    {
        mbLeft,
        mbRight,
        mbMiddle
    }

    [Guid("490CEC51-68D2-42AC-816C-3C6F31E4B4E3")]
    public enum TxPrintScale
    {
        poNone,
        poProportional,
        poPrintToFit
    }

    [Guid("8DFA2409-74E2-403E-9718-061E47DDEB7E")]
    public enum TxActiveFormBorderStyle
    {
        afbNone,
        afbSingle,
        afbSunken,
        afbRaised
    }

    /// <summary>
    /// The Guid has to equal the control's events interface IID for a connection to it to match;
    /// calls arrive through IDispatch.Invoke by DispId, so the DispId values matter and member
    /// order here does not.
    /// </summary>
    [ComImport]
    [Guid("09A2ECEE-F99A-4A8E-8255-AAB28746953B")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGEPluginXEvents
    {
        /// <summary>
        /// PreserveSig passes the native signature through unchanged with no HRESULT-to-exception
        /// mapping, and InternalCall marks a member with no managed body.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(201)]
        void OnActivate();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(202)]
        void OnClick();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(203)]
        void OnCreate();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(204)]
        void OnDblClick();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(205)]
        void OnDestroy();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(206)]
        void OnDeactivate();

        /// <summary>
        /// Key is passed both ways, so a handler can overwrite the key code and the control reads
        /// the changed value once the event returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(207)]
        void OnKeyPress([In][Out] ref short Key);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(208)]
        void OnPaint();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(209)]
        void OnInit();
    }

    /// <summary>
    /// With no InterfaceType attribute a ComImport interface is treated as dual, so managed calls
    /// bind by vtable slot in declaration order; DispIds are out of numeric order (219 before 202),
    /// which is fine, but moving a method would call the wrong slot.
    /// </summary>
    [ComImport]
    [Guid("490B2B7F-A6DA-4D3B-A123-EBAD688A67E5")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FReplaceable | TypeLibTypeFlags.FDual)]
    public interface IGEPluginX
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT from the control is thrown as a managed exception
        /// instead of being returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(219)]
        void openFile([MarshalAs(UnmanagedType.BStr)][In] string aFilename);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(202)]
        void setLayer([MarshalAs(UnmanagedType.BStr)][In] string Name, [In] int Value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(205)]
        void setViewParams([MarshalAs(UnmanagedType.BStr)][In] string Params);

        /// <summary>
        /// UnmanagedType.Struct on an object marshals a VARIANT, so the caller receives whatever
        /// boxed type the control put in it and must inspect or convert it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(207)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getViewParams();

        /// <summary>
        /// kmldata is sent as a VARIANT, so the control, not this signature, decides which value
        /// types it accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(208)]
        void loadKml([MarshalAs(UnmanagedType.Struct)][In] object kmldata);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(213)]
        void sendKeys([In][MarshalAs(UnmanagedType.BStr)] string Keys);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(215)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getPointOnTerrain([In] int X, [In] int Y);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(210)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object findMap([MarshalAs(UnmanagedType.BStr)][In] string queryText);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(216)]
        void setValue([In][MarshalAs(UnmanagedType.BStr)] string Param, [In] double Value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(220)]
        void decValue([MarshalAs(UnmanagedType.BStr)][In] string Param, [In] double Value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(221)]
        void incValue([MarshalAs(UnmanagedType.BStr)][In] string Param, [In] double Value);

        /// <summary>
        /// The readiness result is a VARIANT rather than a bool, so it needs an explicit conversion
        /// before use in a condition.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(222)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object isReady();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(223)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object streamingProgressPercentage();

        /// <summary>
        /// Both arguments travel as VARIANTs and the result is a VARIANT, so neither side is
        /// type-checked at compile time.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(224)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object writeKml([MarshalAs(UnmanagedType.Struct)][In] object Name, [In][MarshalAs(UnmanagedType.Struct)] object KML);

        /// <summary>
        /// Visible is a plain int, not a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(225)]
        void setFeature([In][MarshalAs(UnmanagedType.BStr)] string uri, [In] int Visible);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(226)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getViewExtents();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(206)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object saveImage([MarshalAs(UnmanagedType.BStr)][In] string filename);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(227)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getParamValue([In][MarshalAs(UnmanagedType.BStr)] string Param);
    }

    /// <summary>
    /// Coclass interface: declaring a variable of this type and calling new on it creates
    /// GEPluginXClass.
    /// </summary>
    [ComImport]
    [Guid("490B2B7F-A6DA-4D3B-A123-EBAD688A67E5")]
    [CoClass(typeof(GEPluginXClass))]
    public interface GEPluginX : IGEPluginX, IGEPluginXEvents_Event
    {
    }

    /// <summary>
    /// Managed view of the IGEPluginXEvents source interface: one event per method, typed by the
    /// delegate below that mirrors it.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface IGEPluginXEvents_Event
    {
        /// <summary>
        /// Each event has the name of an IGEPluginXEvents method, and its delegate has the same
        /// parameters as that method.
        /// </summary>
        event IGEPluginXEvents_OnActivateEventHandler OnActivate;

        event IGEPluginXEvents_OnClickEventHandler OnClick;

        event IGEPluginXEvents_OnCreateEventHandler OnCreate;

        event IGEPluginXEvents_OnDblClickEventHandler OnDblClick;

        event IGEPluginXEvents_OnDestroyEventHandler OnDestroy;

        event IGEPluginXEvents_OnDeactivateEventHandler OnDeactivate;

        event IGEPluginXEvents_OnKeyPressEventHandler OnKeyPress;

        event IGEPluginXEvents_OnPaintEventHandler OnPaint;

        event IGEPluginXEvents_OnInitEventHandler OnInit;
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of anything exported to COM; they exist only as
    /// managed handler types.
    /// </summary>
    [ComVisible(false)]
    public delegate void IGEPluginXEvents_OnActivateEventHandler();

    [ComVisible(false)]
    public delegate void IGEPluginXEvents_OnClickEventHandler();

    [ComVisible(false)]
    public delegate void IGEPluginXEvents_OnCreateEventHandler();

    [ComVisible(false)]
    public delegate void IGEPluginXEvents_OnDblClickEventHandler();

    [ComVisible(false)]
    public delegate void IGEPluginXEvents_OnDeactivateEventHandler();

    [ComVisible(false)]
    public delegate void IGEPluginXEvents_OnDestroyEventHandler();

    [ComVisible(false)]
    public delegate void IGEPluginXEvents_OnInitEventHandler();

    /// <summary>
    /// The ref short mirrors the [In][Out] parameter of OnKeyPress, so a change a handler makes to
    /// Key can flow back.
    /// </summary>
    [ComVisible(false)]
    public delegate void IGEPluginXEvents_OnKeyPressEventHandler([In][Out] ref short Key);

    [ComVisible(false)]
    public delegate void IGEPluginXEvents_OnPaintEventHandler();
}
