/*
 * Concrete hub model that passes chat channel updates on to OnChatUpdated; OnUpdated is the only
 * chat callback here that does anything. It registers with the chat listener in Start, then in
 * OnDestroy it unregisters and clears CurrentState.
 */
using SOLTALIX.UI.Social;
using EB.Sparx;
using SOLTALIX;
using UnityEngine;

namespace SOLTALIX.UI.Social
{
	public class SocialHubModel : ISocialHubModel, ChatListener {

		/// <summary>
		/// Returns null and logs an error when container is null.
		/// </summary>
		public static ISocialHubModel Create(GameObject container)
		{
			ISocialHubModel model = null;
			if (container != null)
			{
				model = container.AddComponent<SocialHubModel>();
			}
			else
			{
				EB.Debug.LogError("Missing container");
			}
			return model;
		}

		public void OnChatEnabled(bool enable) {}
		public void OnConnected() {}
		public void OnDisconnected(string error) {}
		public void OnJoin(string channel) {}
		public void OnLeave(string channel) {}
		
		public void OnUpdated(string channel) 
		{
			FuseUtil.SafeInvoke(OnChatUpdated, channel);
		}

		protected virtual void Start()
		{
			DefaultChatListener listener = GetSparxChatListener();
			if (listener != null)
			{
				listener.Register(this);
			}
		}

		protected virtual void OnDestroy()
		{
			DefaultChatListener listener = GetSparxChatListener();
			if (listener != null)
			{
				listener.Unregister(this);
			}
			CurrentState = null;
		}

		/// <summary>
		/// Start and OnDestroy both get the listener from here, so an override changes where
		/// registration and unregistration happen.
		/// </summary>
		protected virtual DefaultChatListener GetSparxChatListener()
		{
			return DefaultChatListener.Instance;
		}
	}
}
