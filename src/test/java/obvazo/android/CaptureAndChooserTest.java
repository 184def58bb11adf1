package obvazo.android;

import static org.junit.Assert.assertArrayEquals;
import static org.junit.Assert.assertEquals;
import static org.junit.Assert.assertTrue;
import static org.robolectric.Shadows.shadowOf;

import android.app.Activity;
import android.app.AlertDialog;
import android.content.Intent;
import android.net.Uri;
import android.os.Build;
import android.os.Looper;
import android.provider.MediaStore;

import com.unity3d.player.UnityPlayer;

import java.io.File;
import java.util.Arrays;

import org.junit.Before;
import org.junit.Test;
import org.junit.runner.RunWith;
import org.robolectric.Robolectric;
import org.robolectric.RobolectricTestRunner;
import org.robolectric.shadows.ShadowActivity.IntentForResult;
import org.robolectric.shadows.ShadowAlertDialog;

@RunWith(RobolectricTestRunner.class)
public class CaptureAndChooserTest {
    private AndroidCommonsActivity activity;
    private File root;

    @Before
    public void setUp() throws Exception {
        activity = Robolectric.buildActivity(AndroidCommonsActivity.class).setup().get();
        // Below R, Android hands a capture's file uri to the media provider, which Robolectric lacks.
        activity.getApplicationInfo().targetSdkVersion = Build.VERSION_CODES.R;
        UnityPlayer.messages.clear();
        root = new File(activity.externalDataPath);
        assertTrue(new File(root, "music").mkdirs());
        assertTrue(new File(root, "music/song.mp3").createNewFile());
        assertTrue(new File(root, "notes.txt").createNewFile());
    }

    private void assertSent(String gameObject, String method, String message) {
        assertArrayEquals(new String[] {gameObject, method, message}, UnityPlayer.messages.get(UnityPlayer.messages.size() - 1));
    }

    /** Hands the started capture back as the camera would, and returns where it was asked to save. */
    private String capture(String action, int resultCode) {
        IntentForResult started = shadowOf(activity).getNextStartedActivityForResult();
        assertEquals(action, started.intent.getAction());
        shadowOf(activity).receiveResult(started.intent, resultCode, null);
        return ((Uri) started.intent.getParcelableExtra(MediaStore.EXTRA_OUTPUT)).getPath();
    }

    private AlertDialog dialog() {
        return (AlertDialog) ShadowAlertDialog.getLatestDialog();
    }

    private void assertItems(String... names) {
        CharSequence[] items = shadowOf(dialog()).getItems();
        assertArrayEquals(names, Arrays.stream(items).map(CharSequence::toString).toArray());
    }

    private void click(int button) {
        dialog().getButton(button).performClick();
        shadowOf(Looper.getMainLooper()).idle();
    }

    @Test
    public void takePictureSendsTheNewFileOrNothingWhenCancelled() {
        activity.takePicture("/Camera", "OnPicture");
        String path = capture(MediaStore.ACTION_IMAGE_CAPTURE, Activity.RESULT_OK);
        assertEquals(root, new File(path).getParentFile());
        assertSent("/Camera", "OnPicture", path);
        activity.takePicture("/Camera", "OnPicture");
        capture(MediaStore.ACTION_IMAGE_CAPTURE, Activity.RESULT_CANCELED);
        assertSent("/Camera", "OnPicture", "");
    }

    @Test
    public void shootVideoAsksForTheLimitAndQuality() {
        activity.shootVideo("/Camera", "OnVideo", 15, true);
        Intent mms = shadowOf(activity).peekNextStartedActivityForResult().intent;
        assertEquals(15, mms.getIntExtra(MediaStore.EXTRA_DURATION_LIMIT, -1));
        assertEquals(0, mms.getIntExtra(MediaStore.EXTRA_VIDEO_QUALITY, -1));
        String path = capture(MediaStore.ACTION_VIDEO_CAPTURE, Activity.RESULT_OK);
        assertSent("/Camera", "OnVideo", path);
        activity.shootVideo("/Camera", "OnVideo", 30, false);
        assertEquals(1, shadowOf(activity).peekNextStartedActivityForResult().intent.getIntExtra(MediaStore.EXTRA_VIDEO_QUALITY, -1));
    }

    @Test
    public void openFileWalksIntoAFolderAndSendsThePickedFile() {
        activity.openFile("/Browser", "OnFile");
        assertEquals(root.getAbsolutePath(), shadowOf(dialog()).getTitle().toString());
        assertItems("..", "music/", "notes.txt");
        shadowOf(dialog()).clickOnItem(1);
        assertItems("..", "song.mp3");
        shadowOf(dialog()).clickOnItem(1);
        assertSent("/Browser", "OnFile", new File(root, "music/song.mp3").getAbsolutePath());
        activity.openFile("/Browser", "OnFile");
        click(AlertDialog.BUTTON_NEGATIVE);
        assertSent("/Browser", "OnFile", "");
    }

    @Test
    public void openDirectoryListsFoldersOnlyAndSendsTheShownOne() {
        activity.openDirectory("/Browser", "OnFolder", "Where to?");
        assertEquals("Where to?", shadowOf(dialog()).getTitle().toString());
        assertItems("..", "music/");
        shadowOf(dialog()).clickOnItem(1);
        assertItems("..");
        click(AlertDialog.BUTTON_POSITIVE);
        assertSent("/Browser", "OnFolder", new File(root, "music").getAbsolutePath());
        activity.openDirectory("/Browser", "OnFolder");
        assertEquals("Choose a folder", shadowOf(dialog()).getTitle().toString());
        click(AlertDialog.BUTTON_NEGATIVE);
        assertSent("/Browser", "OnFolder", "");
    }
}
