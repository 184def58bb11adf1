package obvazo.android;

import static org.junit.Assert.assertArrayEquals;
import static org.junit.Assert.assertEquals;
import static org.junit.Assert.assertFalse;
import static org.junit.Assert.assertNull;
import static org.junit.Assert.assertSame;
import static org.junit.Assert.assertTrue;
import static org.robolectric.Shadows.shadowOf;

import android.app.AlertDialog;
import android.content.Intent;
import android.hardware.camera2.CameraCharacteristics;
import android.hardware.camera2.CameraManager;
import android.os.Environment;
import android.os.Looper;
import android.os.Vibrator;
import android.util.Log;
import android.widget.Toast;

import com.unity3d.player.UnityPlayer;

import org.junit.Before;
import org.junit.Test;
import org.junit.runner.RunWith;
import org.robolectric.Robolectric;
import org.robolectric.RobolectricTestRunner;
import org.robolectric.shadows.ShadowAlertDialog;
import org.robolectric.shadows.ShadowCameraCharacteristics;
import org.robolectric.shadows.ShadowLog;
import org.robolectric.shadows.ShadowToast;

@RunWith(RobolectricTestRunner.class)
public class AndroidCommonsActivityTest {
    private AndroidCommonsActivity activity;

    @Before
    public void setUp() {
        activity = Robolectric.buildActivity(AndroidCommonsActivity.class).setup().get();
    }

    private AlertDialog latestDialog() {
        return (AlertDialog) ShadowAlertDialog.getLatestDialog();
    }

    private Intent click(int button) {
        latestDialog().getButton(button).performClick();
        shadowOf(Looper.getMainLooper()).idle();
        return shadowOf(activity).getNextStartedActivity();
    }

    private void assertDialog(String title, String message, String yes, String no) {
        AlertDialog dialog = latestDialog();
        assertEquals(title, shadowOf(dialog).getTitle().toString());
        assertEquals(message, shadowOf(dialog).getMessage().toString());
        assertEquals(yes, dialog.getButton(AlertDialog.BUTTON_POSITIVE).getText().toString());
        assertEquals(no, dialog.getButton(AlertDialog.BUTTON_NEGATIVE).getText().toString());
    }

    @Test
    public void onCreateMakesItUnitysActivityWithTheExternalStoragePath() {
        assertSame(activity, UnityPlayer.currentActivity);
        assertEquals(Environment.getExternalStorageDirectory().getAbsolutePath(), activity.externalDataPath);
    }

    @Test
    public void toastShowsTheMessageShortOrLong() {
        activity.toastMessage("short one");
        assertEquals("short one", ShadowToast.getTextOfLatestToast());
        assertEquals(Toast.LENGTH_SHORT, ShadowToast.getLatestToast().getDuration());
        activity.toastMessage("long one", true);
        assertEquals("long one", ShadowToast.getTextOfLatestToast());
        assertEquals(Toast.LENGTH_LONG, ShadowToast.getLatestToast().getDuration());
    }

    @Test
    public void debugLogsAtTheLevelOfEachLetter() {
        for (char level : "dweix".toCharArray()) {
            activity.debug(level, "Game", "line " + level);
        }
        int[] types = ShadowLog.getLogsForTag("Game").stream().mapToInt(item -> item.type).toArray();
        assertArrayEquals(new int[] {Log.DEBUG, Log.WARN, Log.ERROR, Log.INFO, Log.INFO}, types);
    }

    @Test
    public void vibrateHandsOnTheMillisAndThePattern() {
        Vibrator vibrator = activity.getSystemService(Vibrator.class);
        activity.vibrate(300);
        assertEquals(300, shadowOf(vibrator).getMilliseconds());
        activity.vibrate(new long[] {0, 100, 50, 200}, 1);
        assertArrayEquals(new long[] {0, 100, 50, 200}, shadowOf(vibrator).getPattern());
        assertEquals(1, shadowOf(vibrator).getRepeat());
    }

    @Test
    public void toggleFlashSwitchesTheTorchOfTheCameraWithAFlash() {
        CameraManager cameras = activity.getSystemService(CameraManager.class);
        for (String id : new String[] {"0", "1"}) {
            CameraCharacteristics characteristics = ShadowCameraCharacteristics.newCameraCharacteristics();
            shadowOf(characteristics).set(CameraCharacteristics.FLASH_INFO_AVAILABLE, id.equals("1"));
            shadowOf(cameras).addCamera(id, characteristics);
        }
        activity.toggleFlash();
        assertTrue(shadowOf(cameras).getTorchMode("1"));
        activity.toggleFlash();
        assertFalse(shadowOf(cameras).getTorchMode("1"));
    }

    @Test
    public void rateAppAsksWithItsLabelsAndYesOpensTheStorePage() {
        activity.rateApp();
        assertDialog("Rate this app", "If you enjoy this app, please take a moment to rate it.", "Rate it", "No, thanks");
        activity.rateApp("Rate us", "Like it?", "Sure", "Later");
        assertDialog("Rate us", "Like it?", "Sure", "Later");
        Intent opened = click(AlertDialog.BUTTON_POSITIVE);
        assertEquals(Intent.ACTION_VIEW, opened.getAction());
        assertEquals("market://details?id=" + activity.getPackageName(), opened.getDataString());
    }

    @Test
    public void openURLAsksFirstAndNoOpensNothing() {
        activity.openURL("https://example.org", "Visit?", "Go", "Stay");
        assertDialog("", "Visit?", "Go", "Stay");
        assertNull(click(AlertDialog.BUTTON_NEGATIVE));
        activity.openURL("https://example.org");
        assertDialog("", "Open https://example.org?", "Open", "Cancel");
        assertEquals("https://example.org", click(AlertDialog.BUTTON_POSITIVE).getDataString());
    }

    @Test
    public void openURLNoPromptOpensTheUrlAtOnce() {
        activity.openURLNoPrompt("https://example.org");
        Intent opened = shadowOf(activity).getNextStartedActivity();
        assertEquals(Intent.ACTION_VIEW, opened.getAction());
        assertEquals("https://example.org", opened.getDataString());
    }

    @Test
    public void shareStartsAChooserOverTheTextAndSubject() {
        activity.share("Share with", "Subject", "Some text");
        Intent chooser = shadowOf(activity).getNextStartedActivity();
        assertEquals(Intent.ACTION_CHOOSER, chooser.getAction());
        assertEquals("Share with", chooser.getStringExtra(Intent.EXTRA_TITLE));
        Intent send = chooser.getParcelableExtra(Intent.EXTRA_INTENT);
        assertEquals(Intent.ACTION_SEND, send.getAction());
        assertEquals("Subject", send.getStringExtra(Intent.EXTRA_SUBJECT));
        assertEquals("Some text", send.getStringExtra(Intent.EXTRA_TEXT));
    }
}
