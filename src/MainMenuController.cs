/*
 * Handles the main menu's screen changes, the platform achievement and leaderboard screens, the
 * exit prompt and the settings screen. Most public handlers are UI event targets that act only
 * when States.mainMenuGuiEnabled is true. They play the button sound, run the leaving screen's
 * clips backward, and start a coroutine that waits for one of those clips to stop. A private
 * Support method then swaps the active panels and plays the arriving screen's clips forward. Scene
 * objects are reached through the MainMenuStarter singleton, and settings changes are passed on to
 * SettingsController.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Coroutine that calls finishFunc once after the given delay. WaitForSeconds counts scaled
    /// game time.
    /// </summary>
    IEnumerator WaitForSec(float seconds, Action finishFunc) {
        yield return new WaitForSeconds(seconds);
        finishFunc();
    }
    /// <summary>
    /// Yields at least one frame before the first check, so finishFunc never runs in the frame the
    /// caller started the clip. After that it polls isPlaying each frame. Only the Animation passed
    /// in is watched; other components started alongside it are not checked.
    /// </summary>
    IEnumerator WaitForAnimation(Animation animation, Action finishFunc) {
        do {
            yield return null;
        } while (animation.isPlaying);
        finishFunc();
    }

    /// <summary>
    /// Plays the "mainButtons" clip backward on all five main buttons. Speed -1 reverses playback.
    /// When a clip's time is 0 or less, as at its start, time is moved to the clip's length so the
    /// reverse run covers the whole clip. A clip that is partway through reverses from its current
    /// time.
    /// </summary>
    private void backAnimMain() {
        MainMenuStarter.getInstance().campBut.GetComponent<Animation>()["mainButtons"].speed = -1f;
        if (MainMenuStarter.getInstance().campBut.GetComponent<Animation>()["mainButtons"].time <= 0f) {
            MainMenuStarter.getInstance().campBut.GetComponent<Animation>()["mainButtons"].time = MainMenuStarter.getInstance().campBut.GetComponent<Animation>()["mainButtons"].length;
        }
        MainMenuStarter.getInstance().campBut.GetComponent<Animation>().Play("mainButtons");
        MainMenuStarter.getInstance().skirmBut.GetComponent<Animation>()["mainButtons"].speed = -1f;
        if (MainMenuStarter.getInstance().skirmBut.GetComponent<Animation>()["mainButtons"].time <= 0f) {
            MainMenuStarter.getInstance().skirmBut.GetComponent<Animation>()["mainButtons"].time = MainMenuStarter.getInstance().skirmBut.GetComponent<Animation>()["mainButtons"].length;
        }
        MainMenuStarter.getInstance().skirmBut.GetComponent<Animation>().Play("mainButtons");
        MainMenuStarter.getInstance().expeditionsBut.GetComponent<Animation>()["mainButtons"].speed = -1f;
        if (MainMenuStarter.getInstance().expeditionsBut.GetComponent<Animation>()["mainButtons"].time <= 0f) {
            MainMenuStarter.getInstance().expeditionsBut.GetComponent<Animation>()["mainButtons"].time = MainMenuStarter.getInstance().expeditionsBut.GetComponent<Animation>()["mainButtons"].length;
        }
        MainMenuStarter.getInstance().expeditionsBut.GetComponent<Animation>().Play("mainButtons");
        MainMenuStarter.getInstance().helpBut.GetComponent<Animation>()["mainButtons"].speed = -1f;
        if (MainMenuStarter.getInstance().helpBut.GetComponent<Animation>()["mainButtons"].time <= 0f) {
            MainMenuStarter.getInstance().helpBut.GetComponent<Animation>()["mainButtons"].time = MainMenuStarter.getInstance().helpBut.GetComponent<Animation>()["mainButtons"].length;
        }
        MainMenuStarter.getInstance().helpBut.GetComponent<Animation>().Play("mainButtons");
        MainMenuStarter.getInstance().settingsBut.GetComponent<Animation>()["mainButtons"].speed = -1f;
        if (MainMenuStarter.getInstance().settingsBut.GetComponent<Animation>()["mainButtons"].time <= 0f) {
            MainMenuStarter.getInstance().settingsBut.GetComponent<Animation>()["mainButtons"].time = MainMenuStarter.getInstance().settingsBut.GetComponent<Animation>()["mainButtons"].length;
        }
        MainMenuStarter.getInstance().settingsBut.GetComponent<Animation>().Play("mainButtons");
    }
    /// <summary>
    /// Forward counterpart of backAnimMain, with speed 1 on the same five buttons. It is called
    /// after the main panel has been made active again.
    /// </summary>
    private void forwAnimMain() {
        MainMenuStarter.getInstance().campBut.GetComponent<Animation>()["mainButtons"].speed = 1f;
        MainMenuStarter.getInstance().campBut.GetComponent<Animation>().Play("mainButtons");
        MainMenuStarter.getInstance().skirmBut.GetComponent<Animation>()["mainButtons"].speed = 1f;
        MainMenuStarter.getInstance().skirmBut.GetComponent<Animation>().Play("mainButtons");
        MainMenuStarter.getInstance().expeditionsBut.GetComponent<Animation>()["mainButtons"].speed = 1f;
        MainMenuStarter.getInstance().expeditionsBut.GetComponent<Animation>().Play("mainButtons");
        MainMenuStarter.getInstance().helpBut.GetComponent<Animation>()["mainButtons"].speed = 1f;
        MainMenuStarter.getInstance().helpBut.GetComponent<Animation>().Play("mainButtons");
        MainMenuStarter.getInstance().settingsBut.GetComponent<Animation>()["mainButtons"].speed = 1f;
        MainMenuStarter.getInstance().settingsBut.GetComponent<Animation>().Play("mainButtons");
    }
    /// <summary>
    /// Same reverse pattern for the help panel, using the "animationForPausePanel" clip on
    /// helpAnimUnit.
    /// </summary>
    private void backAnimHelp() {
        MainMenuStarter.getInstance().helpAnimUnit.GetComponent<Animation>()["animationForPausePanel"].speed = -1f;
        if (MainMenuStarter.getInstance().helpAnimUnit.GetComponent<Animation>()["animationForPausePanel"].time <= 0f) {
            MainMenuStarter.getInstance().helpAnimUnit.GetComponent<Animation>()["animationForPausePanel"].time = MainMenuStarter.getInstance().helpAnimUnit.GetComponent<Animation>()["animationForPausePanel"].length;
        }
        MainMenuStarter.getInstance().helpAnimUnit.GetComponent<Animation>().Play("animationForPausePanel");
    }
    /// <summary>
    /// Plays the help panel clip forward. It is called once help is the active panel.
    /// </summary>
    private void forwAnimHelp() {
        MainMenuStarter.getInstance().helpAnimUnit.GetComponent<Animation>()["animationForPausePanel"].speed = 1f;
        MainMenuStarter.getInstance().helpAnimUnit.GetComponent<Animation>().Play("animationForPausePanel");
    }
    /// <summary>
    /// Same reverse pattern for the plot screen, using the "animUnitHelp" clip on plotAnimUnit.
    /// </summary>
    private void backAnimPlot() {
        MainMenuStarter.getInstance().plotAnimUnit.GetComponent<Animation>()["animUnitHelp"].speed = -1f;
        if (MainMenuStarter.getInstance().plotAnimUnit.GetComponent<Animation>()["animUnitHelp"].time <= 0f) {
            MainMenuStarter.getInstance().plotAnimUnit.GetComponent<Animation>()["animUnitHelp"].time = MainMenuStarter.getInstance().plotAnimUnit.GetComponent<Animation>()["animUnitHelp"].length;
        }
        MainMenuStarter.getInstance().plotAnimUnit.GetComponent<Animation>().Play("animUnitHelp");
    }
    private void forwAnimPlot() {
        MainMenuStarter.getInstance().plotAnimUnit.GetComponent<Animation>()["animUnitHelp"].speed = 1f;
        MainMenuStarter.getInstance().plotAnimUnit.GetComponent<Animation>().Play("animUnitHelp");
    }
    /// <summary>
    /// Reverses the skirmish screen: "mainButSkirm" on the back and battle buttons, and
    /// "skirmContainer" on both containers. Each clip's time is moved to its end first if it is at
    /// its start.
    /// </summary>
    private void backAnimSkirm() {
        MainMenuStarter.getInstance().skirmBackBut.GetComponent<Animation>()["mainButSkirm"].speed = -1f;
        if (MainMenuStarter.getInstance().skirmBackBut.GetComponent<Animation>()["mainButSkirm"].time <= 0f) {
            MainMenuStarter.getInstance().skirmBackBut.GetComponent<Animation>()["mainButSkirm"].time = MainMenuStarter.getInstance().skirmBackBut.GetComponent<Animation>()["mainButSkirm"].length;
        }
        MainMenuStarter.getInstance().skirmBackBut.GetComponent<Animation>().Play("mainButSkirm");
        MainMenuStarter.getInstance().skirmBattleBut.GetComponent<Animation>()["mainButSkirm"].speed = -1f;
        if (MainMenuStarter.getInstance().skirmBattleBut.GetComponent<Animation>()["mainButSkirm"].time <= 0f) {
            MainMenuStarter.getInstance().skirmBattleBut.GetComponent<Animation>()["mainButSkirm"].time = MainMenuStarter.getInstance().skirmBattleBut.GetComponent<Animation>()["mainButSkirm"].length;
        }
        MainMenuStarter.getInstance().skirmBattleBut.GetComponent<Animation>().Play("mainButSkirm");
        MainMenuStarter.getInstance().skirmAvailableContainer.GetComponent<Animation>()["skirmContainer"].speed = -1f;
        if (MainMenuStarter.getInstance().skirmAvailableContainer.GetComponent<Animation>()["skirmContainer"].time <= 0f) {
            MainMenuStarter.getInstance().skirmAvailableContainer.GetComponent<Animation>()["skirmContainer"].time = MainMenuStarter.getInstance().skirmAvailableContainer.GetComponent<Animation>()["skirmContainer"].length;
        }
        MainMenuStarter.getInstance().skirmAvailableContainer.GetComponent<Animation>().Play("skirmContainer");
        MainMenuStarter.getInstance().skirmRankContainer.GetComponent<Animation>()["skirmContainer"].speed = -1f;
        if (MainMenuStarter.getInstance().skirmRankContainer.GetComponent<Animation>()["skirmContainer"].time <= 0f) {
            MainMenuStarter.getInstance().skirmRankContainer.GetComponent<Animation>()["skirmContainer"].time = MainMenuStarter.getInstance().skirmRankContainer.GetComponent<Animation>()["skirmContainer"].length;
        }
        MainMenuStarter.getInstance().skirmRankContainer.GetComponent<Animation>().Play("skirmContainer");
    }
    /// <summary>
    /// Forward counterpart of backAnimSkirm on the same four objects.
    /// </summary>
    private void forwAnimSkirm() {
        MainMenuStarter.getInstance().skirmBackBut.GetComponent<Animation>()["mainButSkirm"].speed = 1f;
        MainMenuStarter.getInstance().skirmBackBut.GetComponent<Animation>().Play("mainButSkirm");
        MainMenuStarter.getInstance().skirmBattleBut.GetComponent<Animation>()["mainButSkirm"].speed = 1f;
        MainMenuStarter.getInstance().skirmBattleBut.GetComponent<Animation>().Play("mainButSkirm");
        MainMenuStarter.getInstance().skirmRankContainer.GetComponent<Animation>()["skirmContainer"].speed = 1f;
        MainMenuStarter.getInstance().skirmRankContainer.GetComponent<Animation>().Play("skirmContainer");
        MainMenuStarter.getInstance().skirmAvailableContainer.GetComponent<Animation>()["skirmContainer"].speed = 1f;
        MainMenuStarter.getInstance().skirmAvailableContainer.GetComponent<Animation>().Play("skirmContainer");
    }

    /// <summary>
    /// Runs after the main buttons finish reversing. It swaps the main panel for help, sets the
    /// help scrollbar to 1 so every visit starts at the same scroll position, and then animates
    /// help in.
    /// </summary>
    private void GoToHelpFromMainSupport() {
        MainMenuStarter.getInstance().mainMenu.SetActive(false);
        MainMenuStarter.getInstance().helpMenu.SetActive(true);
        MainMenuStarter.getInstance().verticalHelpScrollbar.value = 1f;
        forwAnimHelp();
    }
    /// <summary>
    /// Waits only on campBut's Animation. The other four buttons were started with the same clip in
    /// the same backAnimMain call.
    /// </summary>
    public void GoToHelpFromMain() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            backAnimMain();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().campBut.GetComponent<Animation>(), () => GoToHelpFromMainSupport());
            StartCoroutine(coroutine);
        }
    }
    /// <summary>
    /// Swaps the main panel for the plot panel, then plays the plot clip forward.
    /// </summary>
    private void GoToPlotFromMainSupport() {
        MainMenuStarter.getInstance().mainMenu.SetActive(false);
        MainMenuStarter.getInstance().plotMenu.SetActive(true);
        forwAnimPlot();
    }
    public void GoToPlotFromMain() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            backAnimMain();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().campBut.GetComponent<Animation>(), () => GoToPlotFromMainSupport());
            StartCoroutine(coroutine);
        }
    }
    private void GoToMainFromHelpSupport() {
        MainMenuStarter.getInstance().mainMenu.SetActive(true);
        MainMenuStarter.getInstance().helpMenu.SetActive(false);
        forwAnimMain();
    }
    /// <summary>
    /// Reverses the help panel and waits for helpAnimUnit to stop before the main panel returns.
    /// </summary>
    public void GoToMainFromHelp() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            backAnimHelp();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().helpAnimUnit.GetComponent<Animation>(), () => GoToMainFromHelpSupport());
            StartCoroutine(coroutine);
        }
    }

    //Credits
    private void GoToCreditsFromHelpSupport () {
        // The credits panel gets no entry animation; it is simply switched on.
        MainMenuStarter.getInstance().helpMenu.SetActive(false);
        MainMenuStarter.getInstance().creditsPanel.SetActive(true);
    }
    /// <summary>
    /// Reuses the help exit animation, so help fully reverses before credits appear.
    /// </summary>
    public void GoToCreditsFromHelp () {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            backAnimHelp();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().helpAnimUnit.GetComponent<Animation>(), () => GoToCreditsFromHelpSupport());
            StartCoroutine(coroutine);
        }
    }
    /// <summary>
    /// Switches back at once without waiting, because nothing is animated on the credits panel. It
    /// then resets the help scrollbar and animates help in, as GoToHelpFromMainSupport does.
    /// </summary>
    public void GoToHelpFromCredits () {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            MainMenuStarter.getInstance().creditsPanel.SetActive(false);
            MainMenuStarter.getInstance().helpMenu.SetActive(true);
            MainMenuStarter.getInstance().verticalHelpScrollbar.value = 1f;
            forwAnimHelp();
        }
    }
    private void GoToMainFromPlotSupport() {
        MainMenuStarter.getInstance().mainMenu.SetActive(true);
        MainMenuStarter.getInstance().plotMenu.SetActive(false);
        forwAnimMain();
    }
    /// <summary>
    /// Reverses the plot clip and waits on plotAnimUnit before going back to the main panel.
    /// </summary>
    public void GoToMainFromPlot() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            backAnimPlot();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().plotAnimUnit.GetComponent<Animation>(), () => GoToMainFromPlotSupport());
            StartCoroutine(coroutine);
        }
    }
    /// <summary>
    /// Opens the first entry of campaignsList, so that list must hold at least one campaign or the
    /// index throws.
    /// </summary>
    private void GoToCampaignsFromMainSupport() {
        MainMenuStarter.getInstance().mainMenu.SetActive(false);
        MainMenuStarter.getInstance().selectCampaign(Templates.getInstance().campaignsList[0]);
    }
    public void GoToCampaignsFromMain() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            backAnimMain();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().campBut.GetComponent<Animation>(), () => GoToCampaignsFromMainSupport());
            StartCoroutine(coroutine);
        }
    }
    /// <summary>
    /// Switches without waiting for any clip. It hides missionsMenu, re-shows the main panel and
    /// runs the main buttons forward.
    /// </summary>
    public void GoToMainFromCampaigns() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            MainMenuStarter.getInstance().missionsMenu.SetActive(false);
            MainMenuStarter.getInstance().mainMenu.SetActive(true);
            forwAnimMain();
        }
    }
    /// <summary>
    /// Immediate return from the expeditions screen: it hides that screen, shows the main panel and
    /// plays the main clips forward.
    /// </summary>
    public void GoFromExpeditionsGameMode() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            ExpeditionScreenManager.Instance.Hide();
            MainMenuStarter.getInstance().mainMenu.SetActive(true);
            forwAnimMain();
        }
    }
    private void GoToExpeditionsGameModeSupport() {
        ExpeditionScreenManager.Instance.Show();
        MainMenuStarter.getInstance().mainMenu.SetActive(false);
    }
    /// <summary>
    /// Like the other exits from the main panel, this waits on campBut's reverse clip before
    /// showing the expeditions screen.
    /// </summary>
    public void GoToExpeditionsGameMode() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            backAnimMain();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().campBut.GetComponent<Animation>(), () => GoToExpeditionsGameModeSupport());
            StartCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Closes the purchase panel with no sound and without checking mainMenuGuiEnabled.
    /// </summary>
    public void CloseExpeditionsPurchasePopup () {
        MainMenuStarter.getInstance().purchase_expeditions_panel.SetActive(false);
    }

    /// <summary>
    /// Records each change of the campaign scrollbar in slot 0 of States.scrollValues.
    /// </summary>
    public void CampScrollbarValueChanged(float f) {
        States.scrollValues[0] = f;
    }

    /// <summary>
    /// Immediate swap from missions back to campaigns, with no animation.
    /// </summary>
    public void GoToCampaignsFromMissions() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            MainMenuStarter.getInstance().missionsMenu.SetActive(false);
            MainMenuStarter.getInstance().campaignsMenu.SetActive(true);
        }
    }
    /// <summary>
    /// Enables skirmish mode on both SkirmishController and DogfightSkirmishController before the
    /// skirmish controls animate in.
    /// </summary>
    private void GoToSkirmishFromMainSupport() {
        MainMenuStarter.getInstance().mainMenu.SetActive(false);
        SkirmishController.enableSkirmishMode();
        DogfightSkirmishController.enableSkirmishMode();
        forwAnimSkirm();
    }

    public void GoToSkirmishFromMain() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
        
            backAnimMain();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().campBut.GetComponent<Animation>(), () => GoToSkirmishFromMainSupport());
            StartCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Re-shows the main panel and turns off SkirmishController's skirmish mode before animating
    /// the main buttons in.
    /// </summary>
    private void GoToMainFromSkirmishSupport() {
        MainMenuStarter.getInstance().mainMenu.SetActive(true);
        SkirmishController.disableSkirmishMode();
        forwAnimMain();
    }

    /// <summary>
    /// Waits on skirmBackBut. The battle button uses the same clip and was started in the same
    /// backAnimSkirm call.
    /// </summary>
    public void GoToMainFromSkirmish() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
        
            backAnimSkirm();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().skirmBackBut.GetComponent<Animation>(), () => GoToMainFromSkirmishSupport());
            StartCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Shows the loading display first. The dogfight variant loads at once. The other variant
    /// starts the fader and waits Fader.FADE_TIME seconds, so its load begins only after the fade.
    /// </summary>
    private void GoToBattleFromSkirmishSupport() {
        GamePhaseController.showLoading();
        if ( States.skirmishDogfight ) {
                        GameStorage.getInstance().loadSkirmishDogfight(true);
        } else {
            Fader.Instance.Show();
            StartCoroutine(WaitForSec(Fader.FADE_TIME, () => GameStorage.getInstance().loadSkirmish(true)));
        }
    }
    /// <summary>
    /// Uses the same reverse animation and wait as leaving to the main menu, then loads the
    /// selected skirmish type.
    /// </summary>
    public void GoToBattleFromSkirmish() {
        if ( States.mainMenuGuiEnabled ) {
            ButtonSounder.PlayButtonSound();
            backAnimSkirm();
            var coroutine = WaitForAnimation(MainMenuStarter.getInstance().skirmBackBut.GetComponent<Animation>(), () => GoToBattleFromSkirmishSupport());
            StartCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Sets the skirmish ScrollRect's horizontal velocity to -300, not a fixed position. Where the
    /// view ends up depends on the ScrollRect's own movement settings.
    /// </summary>
    public void scrollBut1 () {
        ButtonSounder.PlayButtonSound();
        MainMenuStarter.getInstance().scrollbar.GetComponent<ScrollRect>().velocity = new Vector2(-300f, 0f);
    }
    /// <summary>
    /// Mirror of scrollBut1, with a horizontal velocity of +300.
    /// </summary>
    public void scrollBut2 () {
        ButtonSounder.PlayButtonSound();
        MainMenuStarter.getInstance().scrollbar.GetComponent<ScrollRect>().velocity = new Vector2(300f, 0f);
    }
    /// <summary>
    /// Maps the ScrollRect's normalized horizontal position to the skirmish type. For example, x =
    /// 0.3 selects the regular skirmish and x = 0.7 selects dogfight. If x is NaN, neither
    /// comparison holds and the flag is left unchanged.
    /// </summary>
    public void onValue ( Vector2 v ) {
        if ( v.x <= 0.5f ) {
            States.skirmishDogfight = false;
        } else if ( v.x > 0.5f ) {
            States.skirmishDogfight = true;
        }
    }

    /// <summary>
    /// Shows the platform achievements screen right away if the local user is signed in. Otherwise
    /// it asks to authenticate first and lets thiOnAuth decide.
    /// </summary>
    public void ShowAchieveMenu () {
        if ( Social.Active.localUser.authenticated ) {
            Social.Active.ShowAchievementsUI();
        } else {
            Social.Active.localUser.Authenticate(( bool s ) => this.thiOnAuth(s));
        }
    }
    /// <summary>
    /// Shows achievements only if authentication succeeded. A failed or cancelled sign-in shows
    /// nothing.
    /// </summary>
    private void thiOnAuth ( bool s ) {
        if ( s ) {
            Social.Active.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// Same flow as ShowAchieveMenu, for the leaderboard screen, with thiOnAuth2 as the callback.
    /// </summary>
    public void ShowLeaderboardMenu () {
        if ( Social.Active.localUser.authenticated ) {
            Social.Active.ShowLeaderboardUI();
        } else {
            Social.Active.localUser.Authenticate(( bool s ) => this.thiOnAuth2(s));
        }
    }
    private void thiOnAuth2 ( bool s ) {
        if ( s ) {
            Social.Active.ShowLeaderboardUI();
        }
    }

    //Exiting the game
    public void GoToExit () {
        // Only shows the confirmation layer; ExitGame or NoExit then answers it.
        MainMenuStarter.getInstance().exitLayer.SetActive(true);
    }
    /// <summary>
    /// Application.Quit has no effect when running inside the Unity editor.
    /// </summary>
    public void ExitGame () {
        Application.Quit();
    }
    public void NoExit () {
        MainMenuStarter.getInstance().exitLayer.SetActive(false);
    }

    //Sound & Visual settings
    private void ShowSettingsSupport() {
        SettingsController.Show(false);
    }
    /// <summary>
    /// Unlike most transitions, this one does not check mainMenuGuiEnabled. It reverses the main
    /// buttons and waits on settingsBut's clip before opening settings.
    /// </summary>
    public void ShowSettings () {
        ButtonSounder.PlayButtonSound();
        backAnimMain();
        var coroutine = WaitForAnimation(MainMenuStarter.getInstance().settingsBut.GetComponent<Animation>(), () => ShowSettingsSupport());
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Each toggle handler plays the click sound and passes the new bool straight to the matching
    /// SettingsController method.
    /// </summary>
    public void AdvancedFXValueChanged(bool f) {
        ButtonSounder.PlayButtonSound();
        SettingsController.AdvancedFXValueChanged(f);
    }

    public void ExplosionsFlashValueChanged(bool f) {
        ButtonSounder.PlayButtonSound();
        SettingsController.ExplosionsFlashValueChanged(f);
    }

    public void GlitchEffectValueChanged(bool f) {
        ButtonSounder.PlayButtonSound();
        SettingsController.GlitchEffectValueChanged(f);
    }

    public void RenderStarsValueChanged(bool f) {
        ButtonSounder.PlayButtonSound();
        SettingsController.RenderStarsValueChanged(f);
    }

    public void ManualRocketHomingValueChanged(bool f) {
        ButtonSounder.PlayButtonSound();
        SettingsController.ManualRocketHomingValueChanged(f);
    }
    public void ManualThorpedeHomingValueChanged(bool f) {
        ButtonSounder.PlayButtonSound();
        SettingsController.ManualThorpedeHomingValueChanged(f);
    }
    /// <summary>
    /// Plays the click sound and calls SettingsController.OnWindowedClick with no arguments.
    /// </summary>
    public void OnWindowedClick(BaseEventData e) {
        ButtonSounder.PlayButtonSound();
        SettingsController.OnWindowedClick();
    }

    /// <summary>
    /// Hides settings and starts the main buttons forward in the same call, without waiting for any
    /// clip.
    /// </summary>
    public void HideSettings () {
        ButtonSounder.PlayButtonSound();
        SettingsController.Hide();
        forwAnimMain();
    }

    //Sliders
    public void MusicSliderChanged(float f) {
        // Slider handlers pass each value change on without a button sound, unlike the toggle and
        // button handlers.
        SettingsController.MusicSliderChanged(f);
    }
    public void SoundSliderChanged(float f) {
        SettingsController.SoundSliderChanged(f);
    }
    public void ScrollSensitivitySliderChanged(float f) {
        SettingsController.ScrollSensSliderChanged(f);
    }
    public void ZoomSensitivitySliderChanged(float f) {
        SettingsController.ZoomSensSliderChanged(f);
    }

    /// <summary>
    /// Steps to the next resolution through SettingsController; ResolutionChangePrev steps the
    /// other way.
    /// </summary>
    public void ResolutionChangeNext() {
        ButtonSounder.PlayButtonSound();
        SettingsController.SwitchToNextResolution();
    }

    public void ResolutionChangePrev() {
        ButtonSounder.PlayButtonSound();
        SettingsController.SwitchToPrevResolution();
    }

    
}
