// Stand-in for the Play Games plug-in's saved-game API (plug-in not available): one cloud slot kept in memory.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success, AuthenticationError, BadInputError }

	public enum SelectUIStatus { SavedGameSelected, UserClosedUI }

	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		TimeSpan TotalTimePlayed { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback);
	}

	public class SavedGameMetadataUpdate
	{
		internal TimeSpan? UpdatedPlayedTime;

		public class Builder
		{
			SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

			/// <summary>
			/// The description is dropped in this stub, while the plug-in's builder stores it in
			/// the update for the commit.
			/// </summary>
			public Builder WithUpdatedDescription(string description)
			{
				return this;
			}

			public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
			{
				update.UpdatedPlayedTime = playedTime;
				return this;
			}

			/// <summary>
			/// The cover image is dropped in this stub, while the plug-in's builder keeps it for
			/// the commit.
			/// </summary>
			public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage)
			{
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return update;
			}
		}
	}

	internal class SavedGameMetadata : ISavedGameMetadata
	{
		public bool IsOpen { get; set; }
		public string Filename { get; set; }
		public TimeSpan TotalTimePlayed { get; set; }
	}

	// The cloud: one slot's bytes and metadata. Open hands out an open copy of the metadata; a commit stores
	// the bytes and the update and closes that copy. Every call needs the signed-in user.
	internal class InMemorySavedGameClient : ISavedGameClient
	{
		public byte[] data;
		public SavedGameMetadata metadata;

		/// <summary>
		/// Source and conflict strategy are ignored in this stub, which keeps one in-memory slot;
		/// the plug-in uses both when it opens a save.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!Social.localUser.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			if (metadata == null || metadata.Filename != filename)
			{
				metadata = new SavedGameMetadata { Filename = filename };
				data = new byte[0];
			}
			callback(SavedGameRequestStatus.Success, Copy(metadata, true));
		}

		public void ReadBinaryData(ISavedGameMetadata opened, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (!Social.localUser.authenticated) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
			if (!Holds(opened)) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
			completedCallback(SavedGameRequestStatus.Success, (byte[])data.Clone());
		}

		public void CommitUpdate(ISavedGameMetadata opened, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!Social.localUser.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			if (!Holds(opened) || updatedBinaryData == null) { callback(SavedGameRequestStatus.BadInputError, null); return; }
			data = (byte[])updatedBinaryData.Clone();
			if (updateForMetadata.UpdatedPlayedTime.HasValue) metadata.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime.Value;
			((SavedGameMetadata)opened).IsOpen = false;
			callback(SavedGameRequestStatus.Success, Copy(metadata, false));
		}

		// The stand-in user always backs out of the picker.
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			callback(SelectUIStatus.UserClosedUI, null);
		}

		bool Holds(ISavedGameMetadata opened)
		{
			return opened is SavedGameMetadata held && held.IsOpen && metadata != null && held.Filename == metadata.Filename;
		}

		static SavedGameMetadata Copy(SavedGameMetadata source, bool isOpen)
		{
			return new SavedGameMetadata { IsOpen = isOpen, Filename = source.Filename, TotalTimePlayed = source.TotalTimePlayed };
		}
	}
}
