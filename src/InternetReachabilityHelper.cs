/*
 * Checks internet access in two stages: Start reports failure at once when Unity sees no carrier
 * or local network, otherwise three fixed IP addresses are pinged in parallel until one answers or
 * two seconds pass. The owner must set both callbacks before the component runs; they fire every
 * frame until the owner disables it.
 */
using System;
using UnityEngine;
public class InternetReachabilityHelper : MonoBehaviour
{
	/// <summary>
	/// Start runs once per component, so only the first activation checks
	/// Application.internetReachability.
	/// </summary>
	private void Start()
	{
		NetworkReachability internetReachability = Application.internetReachability;
		bool hasNetwork;
		if (internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork && internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			hasNetwork = false;
		}
		else
		{
			hasNetwork = true;
		}
		if (!hasNetwork)
		{
			this.InternetIsNotAvailable();
			return;
		}
		// With no delay the ping starts now; otherwise Update starts it after the delay runs out.
		if (this.delay <= 0f)
		{
			this.CreatePing();
		}
	}
	private void CreatePing()
	{
		this.ping = new InternetReachabilityHelper.MultiPing(new string[]
		{
			"8.8.8.8",
			"1.1.1.1",
			"208.67.222.123"
		});
		this.pingStartTime = Time.time;
	}
	private void OnDisable()
	{
		if (this.ping != null)
		{
			this.ping.Dispose();
			this.ping = null;
		}
	}
	private void Update()
	{
		if (this.delay > 0f)
		{
			this.delay -= Time.deltaTime;
			return;
		}
		// Covers a delayed start and a re-enable after OnDisable disposed the last ping.
		if (this.ping == null)
		{
			this.CreatePing();
		}
		this.ping.Update();
		if (this.ping.isDone)
		{
			if (this.ping.time >= 0)
			{
				this.InternetAvailable();
				return;
			}
			this.InternetIsNotAvailable();
			return;
		}
		else if (Time.time - this.pingStartTime > waitingTime)
		{
			this.InternetIsNotAvailable();
		}
	}
	private const bool allowCarrierDataNetwork = true;
	private const float waitingTime = 2f;
	private InternetReachabilityHelper.MultiPing ping;
	private float pingStartTime;
	public Action InternetAvailable;
	public Action InternetIsNotAvailable;
	[NonSerialized]
	public float delay;
	private class MultiPing : IDisposable
	{
		public bool isDone { get; private set; }
		public int time { get; private set; }
		public MultiPing(params string[] pingAddress)
		{
			this.pings = new Ping[pingAddress.Length];
			for (int i = 0; i < this.pings.Length; i++)
			{
				this.pings[i] = new Ping(pingAddress[i]);
			}
		}
		/// <summary>
		/// Recomputed each call: done only when some ping finished with a non-negative time, and
		/// the first such ping in array order gives the time; failed pings never mark it done.
		/// </summary>
		public void Update()
		{
			this.isDone = false;
			this.time = -1;
			for (int i = 0; i < this.pings.Length; i++)
			{
				Ping ping = this.pings[i];
				if (ping.isDone && ping.time >= 0)
				{
					this.isDone = true;
					this.time = ping.time;
					return;
				}
			}
		}
		public void Dispose()
		{
			for (int i = 0; i < this.pings.Length; i++)
			{
				this.pings[i].DestroyPing();
			}
		}
		private Ping[] pings;
	}
}
