/*
 * Wraps a native socket pointer for managed callers. The constructor creates it, IsConnected reads
 * its state, and CmdSync and CmdAsync both forward to runCmd, differing only in the first flag.
 * Dispose(true) calls ReleaseSocket. Events fire through protected raise_ methods.
 */
using System;
using System.Runtime.InteropServices;

using cstdint = System.UInt32;
public partial class CClient : System.IDisposable
{

	// create QTcpSocket
	public unsafe CClient()
	{
	QTcpSocket* ptr = (QTcpSocket*)Module1.@new(8u);
	// The flag stays false only if construction throws, so the finally block frees the allocated
	// memory exactly then. On success, the pointer passes to sock instead.
	bool constructed = false;
	QTcpSocket* created;
	try
	{
		// If allocation returned null, the constructor is skipped and sock ends up null.
		created = ptr != null ? Module1.ty(ptr, null) : null;
		constructed = true;
	}
	finally
	{
		if (!constructed)
		{
			Module1.delete((void*)ptr);
		}
	}
	sock = created;
	}
	public cstdint CmdSync(cstdint id, string[] datIn, ref string datOut, cstdint timeout, ref bool cancel)
	{
		return runCmd(false, id, datIn, ref datOut, timeout, ref cancel);
	}
	public cstdint CmdAsync(cstdint id, string[] datIn, ref string datOut, cstdint timeout, ref bool cancel)
	{
		return runCmd(true, id, datIn, ref datOut, timeout, ref cancel);
	}
	/// <summary>
	/// Marshals the result as a one-byte boolean for native callers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsConnected()
	{
		return Module1.tg((QAbstractSocket*)sock) == QAbstractSocket.SocketState.ConnectedState ? true : false;
	}

	public event EventHandler Connected;
	protected void raise_Connected()
	{
		// Copying the handler to a local first means an unsubscribe between the null check and the
		// call cannot cause a null invocation.
		EventHandler handler = Connected;
		if (handler != null)
		{
			handler();
		}
	}
	public event EventHandler Disconnected;
	protected void raise_Disconnected()
	{
		EventHandler handler = Disconnected;
		if (handler != null)
		{
			handler();
		}
	}
	public delegate void EventHandler();

	public event EventHandler Error;
	protected void raise_Error()
	{
		EventHandler handler = Error;
		if (handler != null)
		{
			handler();
		}
	}
	public event ProgressEventHandler Progress;
	protected void raise_Progress(string value0)
	{
		ProgressEventHandler handler = Progress;
		if (handler != null)
		{
			handler(value0);
		}
	}
	public delegate void ProgressEventHandler(string progress);
	public event ProgressEventHandler ErrorMsg;
	protected void raise_ErrorMsg(string value0)
	{
		ProgressEventHandler handler = ErrorMsg;
		if (handler != null)
		{
			handler(value0);
		}
	}
	public event EventHandler Completed;
	protected void raise_Completed()
	{
		EventHandler handler = Completed;
		if (handler != null)
		{
			handler();
		}
	}
	unsafe private QTcpSocket* sock;
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseSocket();
		}
	}
  
	public void Dispose()
	{
		Dispose(true);
		// Finalization is suppressed because ReleaseSocket has already run.
		GC.SuppressFinalize(this);
	}
}
