/*
 * Bridges events from a COM object to .NET delegates through a COM connection point. The provider
 * wraps the COM object as a connection-point container. When the first handler is added, it looks
 * up one connection point and creates the sink list. Each added handler gets its own sink helper,
 * which is advised to the connection point and keeps the returned cookie; the COM source then
 * calls the helper, which forwards to the single delegate it holds. Removing a handler unadvises
 * the first helper with an equal delegate, and the last removal releases the connection point so
 * the next add starts over.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;
namespace SyroMex
{
	/// <summary>
	/// Sink object handed to the connection point; the COM source calls its four methods when the
	/// matching events fire.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	public sealed class __BaseDtmMain_SinkHelper : __BaseDtmMain
	{
		/// <summary>
		/// Only the add method that created a helper sets one of these four delegates; the others
		/// stay null, so callbacks for other events return without doing anything.
		/// </summary>
		public __BaseDtmMain_LockDataSetEventHandler m_LockDataSetDelegate;
		public __BaseDtmMain_UnlockDataSetEventHandler m_UnlockDataSetDelegate;
		public __BaseDtmMain_ParameterChangedEventHandler m_ParameterChangedDelegate;
		public __BaseDtmMain_ChildParameterChangedEventHandler m_ChildParameterChangedDelegate;
		/// <summary>
		/// Cookie returned by Advise for this helper; the remove methods pass it to Unadvise to
		/// detach exactly this sink.
		/// </summary>
		public int m_dwCookie;
		
		/// <summary>
		/// The string is passed by reference, so a handler that assigns it changes the value
		/// returned to the COM caller.
		/// </summary>
		public void LockDataSet(ref string a)
		{
			if (m_LockDataSetDelegate != null)
			{
				m_LockDataSetDelegate.Invoke(ref a);
			}
		}
		public void UnlockDataSet(ref string a)
		{
			if (m_UnlockDataSetDelegate != null)
			{
				m_UnlockDataSetDelegate.Invoke(ref a);
			}
		}
		public void ParameterChanged()
		{
			if (m_ParameterChangedDelegate != null)
			{
				m_ParameterChangedDelegate.Invoke();
			}
		}
		public void ChildParameterChanged(ref string a)
		{
			if (m_ChildParameterChangedDelegate != null)
			{
				m_ChildParameterChangedDelegate.Invoke(ref a);
			}
		}
		/// <summary>
		/// Internal so only the provider creates helpers; every delegate starts null until the add
		/// method sets one.
		/// </summary>
		internal __BaseDtmMain_SinkHelper()
		{
			m_dwCookie = 0;
			m_LockDataSetDelegate = null;
			m_UnlockDataSetDelegate = null;
			m_ParameterChangedDelegate = null;
			m_ChildParameterChangedDelegate = null;
		}
	}
	
    
	internal sealed partial class __BaseDtmMain_EventProvider : __BaseDtmMain_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor; Init asks it for the event connection point.
		/// </summary>
		private ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Null until the first add, and null again after the last helper is removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private ComTypes.IConnectionPoint m_ConnectionPoint;
		
		/// <summary>
		/// Runs under the provider lock from an add method, only when no connection point is held
		/// yet.
		/// </summary>
		private void Init()
		{
			ComTypes.IConnectionPoint tempConnectionPoint = null;
			Guid IID_Event;
			// Identifier of the outgoing event interface to look up, given as 16 bytes in Guid
			// byte order.
			IID_Event = new Guid(new byte[]{0x0B, 0x7B, 0xF4, 0x38, 0xF2, 0x7F, 0xDC, 0x42, 0xBA, 0xB0, 0xD6, 0x0B, 0x01, 0xFE, 0xAD, 0xFC} );
			m_ConnectionPointContainer.FindConnectionPoint(ref IID_Event, out tempConnectionPoint);
			m_ConnectionPoint = (ComTypes.IConnectionPoint) tempConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}
		public void add_LockDataSet(__BaseDtmMain_LockDataSetEventHandler NewDelegate)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// Lazy setup: the first add, or the first add after everything was removed,
				// connects again.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				__BaseDtmMain_SinkHelper aEventSinkHelper = new __BaseDtmMain_SinkHelper();
				int cookie = 0;
				// Advise is called before the helper is stored, so if it throws, the list is left
				// unchanged.
				m_ConnectionPoint.Advise(aEventSinkHelper, out cookie);
				aEventSinkHelper.m_dwCookie = cookie;
				aEventSinkHelper.m_LockDataSetDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		public void remove_LockDataSet(__BaseDtmMain_LockDataSetEventHandler RemovedDelegate)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					// Count is read before RemoveAt. With two helpers, removing one sees count 2
					// and keeps the connection; removing the last one sees count 1 and releases
					// it.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						__BaseDtmMain_SinkHelper aEventSinkHelper = (__BaseDtmMain_SinkHelper) m_aEventSinkHelpers[i];
						// Delegate Equals compares target and method, so passing the same handler
						// again matches even if it is a new delegate instance.
						if (((aEventSinkHelper.m_LockDataSetDelegate != null) && aEventSinkHelper.m_LockDataSetDelegate.Equals(RemovedDelegate)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
							// Count was the size before removal, so 1 means the list is now empty.
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// Stops at the first match, so a handler added twice needs two
							// removals; stopping also avoids reading indexes shifted by RemoveAt.
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same pattern as add_LockDataSet, but the new helper carries only the unlock delegate.
		/// </summary>
		public void add_UnlockDataSet(__BaseDtmMain_UnlockDataSetEventHandler NewDelegate)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				__BaseDtmMain_SinkHelper aEventSinkHelper = new __BaseDtmMain_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(aEventSinkHelper, out cookie);
				aEventSinkHelper.m_dwCookie = cookie;
				aEventSinkHelper.m_UnlockDataSetDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Matches only helpers whose unlock delegate is set, so a lock handler equal to the
		/// removed one is left alone.
		/// </summary>
		public void remove_UnlockDataSet(__BaseDtmMain_UnlockDataSetEventHandler RemovedDelegate)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						__BaseDtmMain_SinkHelper aEventSinkHelper = (__BaseDtmMain_SinkHelper) m_aEventSinkHelpers[i];
						if (((aEventSinkHelper.m_UnlockDataSetDelegate != null) && aEventSinkHelper.m_UnlockDataSetDelegate.Equals(RemovedDelegate)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Each subscription gets its own Advise call, so two handlers mean two sinks and two
		/// callbacks per event.
		/// </summary>
		public void add_ParameterChanged(__BaseDtmMain_ParameterChangedEventHandler NewDelegate)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				__BaseDtmMain_SinkHelper aEventSinkHelper = new __BaseDtmMain_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(aEventSinkHelper, out cookie);
				aEventSinkHelper.m_dwCookie = cookie;
				aEventSinkHelper.m_ParameterChangedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Same removal and release rules as remove_LockDataSet, applied to parameter-changed
		/// helpers.
		/// </summary>
		public void remove_ParameterChanged(__BaseDtmMain_ParameterChangedEventHandler RemovedDelegate)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						__BaseDtmMain_SinkHelper aEventSinkHelper = (__BaseDtmMain_SinkHelper) m_aEventSinkHelpers[i];
						if (((aEventSinkHelper.m_ParameterChangedDelegate != null) && aEventSinkHelper.m_ParameterChangedDelegate.Equals(RemovedDelegate)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Adds a sink whose only delegate is the child-parameter handler.
		/// </summary>
		public void add_ChildParameterChanged(__BaseDtmMain_ChildParameterChangedEventHandler NewDelegate)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				__BaseDtmMain_SinkHelper aEventSinkHelper = new __BaseDtmMain_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(aEventSinkHelper, out cookie);
				aEventSinkHelper.m_dwCookie = cookie;
				aEventSinkHelper.m_ChildParameterChangedDelegate = NewDelegate;
				m_aEventSinkHelpers.Add(aEventSinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// If nothing was ever added, the list is null and the call does nothing.
		/// </summary>
		public void remove_ChildParameterChanged(__BaseDtmMain_ChildParameterChangedEventHandler RemovedDelegate)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						__BaseDtmMain_SinkHelper aEventSinkHelper = (__BaseDtmMain_SinkHelper) m_aEventSinkHelpers[i];
						if (((aEventSinkHelper.m_ChildParameterChangedDelegate != null) && aEventSinkHelper.m_ChildParameterChangedDelegate.Equals(RemovedDelegate)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// The cast queries the COM object for the container interface and throws
		/// InvalidCastException if the object does not support it.
		/// </summary>
		public __BaseDtmMain_EventProvider(System.Object RCWObj)
		{
			m_ConnectionPointContainer = (ComTypes.IConnectionPointContainer) RCWObj;
		}
		public void Dispose()
		{
			// Calls the object's Finalize by reflection, then tells the garbage collector not to
			// finalize this instance again.
			typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}
}
