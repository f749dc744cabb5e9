/*
 * Drives the screen-recording UI. It stores the chosen record option, the auto-save flag and the
 * microphone flag in PlayerPrefs, and it reacts to CZReplayBinding events by updating IsRecording,
 * ReplayAvailable and the visibility of the buttons. The setters for the stored options and for
 * IsRecording call RefreshButtonsState after each change, while ReplayAvailable toggles the
 * last-record buttons itself. Start registers an OnReplayKitRecordStop listener, then either hides
 * every button or subscribes to the binding events. StartReplayWithDelay shows the record buttons,
 * waits two seconds, then starts recording, simulates a start, or hides them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class RecordGameObject : MonoBehaviour
{
    #region Constant (3) 

    /// <summary>
    /// PlayerPrefs keys. The stored values persist across sessions and read as 0 (Disable or false)
    /// when the key is absent.
    /// </summary>
    private const string CZRecordSelectedOption = "CZ_RECORD_SELECTED_OPTION";
    private const string CZRecordAutoSaveEnabled = "CZ_RECORD_AUTO_SAVE_ENABLED";
    private const string CZRecordUseMic = "CZ_RECORD_USE_MIC";

    #endregion Constant 

    #region Fields (10) 

    /// <summary>
    /// Created once in Awake. StartReplayWithDelay yields it before checking the selected option.
    /// </summary>
    private WaitForSeconds wait;
    [SerializeField]
    private Button[] _recButtons;
    [SerializeField]
    private Button[] _displayLastRecButtons;
    [SerializeField]
    private Animator _recAnim;
    [SerializeField]
    private Image _recRec;
    [SerializeField]
    private Image _recMic;
    [SerializeField]
    private Image _recDot;

    private bool _replayAvailable;
    private bool _isRecording;
    /// <summary>
    /// Awake sets this to true, so Start hides every record and last-record button and returns
    /// before subscribing to any binding event.
    /// </summary>
    private bool _disableReplayKit;

    #endregion Fields 

    #region Properties (5) 


    // Public Properties (5) 

    public RecordOption selectedOption
    {
        // Stored as the enum's int value, so an unset key reads as 0, which is Disable.
        get { return (RecordOption)PlayerPrefs.GetInt(CZRecordSelectedOption, 0); }
        // Only the start-recording handler in this class changes the option. Each change is saved
        // and the buttons are refreshed.
        private set
        {
            PlayerPrefs.SetInt(CZRecordSelectedOption, (int)value);
            RefreshButtonsState();
        }
        
    }

    public bool IsRecording
    {
        get { return _isRecording; }
        set
        {
            _isRecording = value;
            RefreshButtonsState();
        }
    }
    public bool ReplayAvailable
    {
        get { return _replayAvailable; }
        set
        {
            _replayAvailable = value;
            // Shows or hides every last-record button to match availability. This setter does not
            // call RefreshButtonsState.
            foreach (Button button in _displayLastRecButtons)
            {
                button.gameObject.SetActive(value);
            }
        }
    }
    public bool AutoSave
    {
        get { return PlayerPrefs.GetInt(CZRecordAutoSaveEnabled, 0) == 1; }
        set
        {
            // Saved as 1 for true and 0 for false. The getter treats only 1 as true.
            PlayerPrefs.SetInt(CZRecordAutoSaveEnabled, !value ? 0 : 1);
            RefreshButtonsState();
        }
    }
    public bool UseMic
    {
        get { return PlayerPrefs.GetInt(CZRecordUseMic, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(CZRecordUseMic, !value ? 0 : 1);
            RefreshButtonsState();
        }
    }

    #endregion Properties 

    #region Enums (1) 


    // Public Enums (1) 

    public enum RecordOption
    {
        /// <summary>
        /// PlayerPrefs stores the numeric values, so reordering these members changes the meaning
        /// of choices that are already saved.
        /// </summary>
        Disable,
        EnableWithMic,
        EnableWithoutMic,
    }

    #endregion Enums 

    #region Methods (8) 


    // Private Methods (8) 

    private void Awake()
    {
        wait = new WaitForSeconds(2);
        _disableReplayKit = true;
    }

    // Use this for initialization
    void Start()
    {
        // Registered before the disable check, so the listener is added even when all buttons end
        // up hidden.
        Messenger.AddListener("OnReplayKitRecordStop", () => LvlEnd());

        if (_disableReplayKit)
        {
            foreach (var btn in _recButtons)
            {
                btn.gameObject.SetActive(false);
            }
            foreach (var button in _displayLastRecButtons)
            {
                button.gameObject.SetActive(false);
            }
            return;
        }

        // Assigning through the properties refreshes the buttons and hides the last-record buttons
        // at start.
        IsRecording = false;
        ReplayAvailable = false;

        CZReplayBinding.StartRecording += CZReplayBinding_StartRecording;
        CZReplayBinding.StopRecording += CZReplayBinding_StopRecording;
        CZReplayBinding.ChangeAvailability += CZReplayBinding_ChangeAvailability;
        CZReplayBinding.DisplayLastRecord += CZReplayBinding_OpenEditReplay;
        CZReplayBinding.DismissPreviewController += CZReplayBinding_CloseEditReplay;

        foreach (var btn in _recButtons)
        {
            // Record buttons appear only when CZReplay reports that recording is available.
            btn.gameObject.SetActive(CZReplay.IsAvailable);
        }
    }

    IEnumerator StartReplayWithDelay()
    {
        foreach (var button in _recButtons)
        {
            button.gameObject.SetActive(true);
        }
        // The record buttons stay visible during this wait, before the option decides whether they
        // remain.
        yield return wait;

        if (selectedOption != RecordOption.Disable)
        {
            if (CZReplay.IsAvailable)
            {
                CZReplay.StartReplay(selectedOption == RecordOption.EnableWithMic);
            }
            else
            {
                // Without a recorder, the start handler is called directly with a successful Did
                // event, so state and saved options update as if recording had begun.
                Debug.Log("START RECORDING (Simulate)");
                CZReplayBinding_StartRecording(CZReplayBinding.EventState.Did, CZReplayBinding.ErrorCode.Ok);
            }
        }
        else
        {
            // A Disable choice hides the record buttons that were shown before the wait.
            foreach (var button in _recButtons)
            {
                button.gameObject.SetActive(false);
            }
        }

        RefreshButtonsState();
    }

    public void LvlStarted()
    {
    }
    public void LvlEnd(AttemptStatInfo stat = null)
    {
    }
    public void OnRecToggle()
    {
    }
    public void OnDisplayLastRecord()
    {
    }
    public void RefreshButtonsState()
    {
    }

    #region ReplayKit events (5) 

    private void CZReplayBinding_StartRecording(CZReplayBinding.EventState state, CZReplayBinding.ErrorCode errorCode)
    {
        switch (state)
        {
            case CZReplayBinding.EventState.Did:
                IsRecording = true;
                // Without a recorder, the microphone state comes from the saved option; otherwise
                // it comes from the recorder. For example, a saved EnableWithMic with no recorder
                // gives isMicOn true, so the option stays EnableWithMic and UseMic is saved as 1.
                bool isMicOn = !CZReplay.IsAvailable ? selectedOption == RecordOption.EnableWithMic : CZReplay.IsMicrophoneEnabled;
                selectedOption = !isMicOn ? RecordOption.EnableWithoutMic : RecordOption.EnableWithMic;
                UseMic = isMicOn;
                break;
            case CZReplayBinding.EventState.Error:
                IsRecording = false;
                // Only a refusal or disabled recording resets the saved option to Disable and
                // hides the last-record buttons. Every error stops recording and hides the record
                // buttons.
                if (errorCode == CZReplayBinding.ErrorCode.UserDeclined || errorCode == CZReplayBinding.ErrorCode.Disabled)
                {
                    selectedOption = RecordOption.Disable;
                    ReplayAvailable = false;
                }
                foreach (var button in _recButtons)
                {
                    button.gameObject.SetActive(false);
                }
                break;
            case CZReplayBinding.EventState.Will:
                break;
        }
    }

    private void CZReplayBinding_StopRecording(CZReplayBinding.EventState state, CZReplayBinding.ErrorCode errorCode)
    {
        IsRecording = false;
    }

    private void CZReplayBinding_ChangeAvailability(bool isEnabled)
    {
        ReplayAvailable = isEnabled;
    }

    private void CZReplayBinding_OpenEditReplay(CZReplayBinding.EventState state)
    {
        // When the preview opens, AudioManager.StartADs is called. The matching FinishedADs runs
        // in the dismiss handler below.
        switch (state)
        {
            case CZReplayBinding.EventState.Did:
                AudioManager.Instance.StartADs();
                break;
        }
    }
    private void CZReplayBinding_CloseEditReplay(CZReplayBinding.EventState state, List<string> activities)
    {
        switch (state)
        {
            case CZReplayBinding.EventState.Did:
                AudioManager.Instance.FinishedADs();
                break;
        }
    }

    #endregion ReplayKit events 

    #endregion Methods 
}
