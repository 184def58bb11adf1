package obvazo.android;

import android.app.AlertDialog;
import android.content.Intent;
import android.hardware.camera2.CameraAccessException;
import android.hardware.camera2.CameraCharacteristics;
import android.hardware.camera2.CameraManager;
import android.net.Uri;
import android.os.Bundle;
import android.os.Environment;
import android.os.Vibrator;
import android.util.Log;
import android.widget.Toast;

import com.unity3d.player.UnityPlayerActivity;

/**
 * The Unity main activity whose members the C# library AndroidCommons calls by name. Unity calls them from its
 * own thread, so UI work goes through runOnUiThread.
 */
public class AndroidCommonsActivity extends UnityPlayerActivity {
    /** The external storage folder's absolute path, read by AndroidCommons.externalDataPath. */
    public String externalDataPath;

    private boolean flashOn;

    @Override
    protected void onCreate(Bundle savedInstanceState) {
        super.onCreate(savedInstanceState);
        externalDataPath = Environment.getExternalStorageDirectory().getAbsolutePath();
    }

    public void toastMessage(String message) {
        toastMessage(message, false);
    }

    public void toastMessage(final String message, final boolean longMessage) {
        runOnUiThread(() -> Toast.makeText(this, message, longMessage ? Toast.LENGTH_LONG : Toast.LENGTH_SHORT).show());
    }

    public void debug(char level, String tag, String line) {
        switch (level) {
            case 'd':
                Log.d(tag, line);
                break;
            case 'w':
                Log.w(tag, line);
                break;
            case 'e':
                Log.e(tag, line);
                break;
            default:
                Log.i(tag, line);
        }
    }

    public void vibrate(long millis) {
        getSystemService(Vibrator.class).vibrate(millis);
    }

    public void vibrate(long[] pattern, int repeat) {
        getSystemService(Vibrator.class).vibrate(pattern, repeat);
    }

    /** Turns the torch of the first camera that has a flash on, or off when it is on. */
    public void toggleFlash() {
        CameraManager cameras = getSystemService(CameraManager.class);
        try {
            for (String id : cameras.getCameraIdList()) {
                if (Boolean.TRUE.equals(cameras.getCameraCharacteristics(id).get(CameraCharacteristics.FLASH_INFO_AVAILABLE))) {
                    cameras.setTorchMode(id, !flashOn);
                    flashOn = !flashOn;
                    return;
                }
            }
        } catch (CameraAccessException e) {
            Log.w("AndroidCommons", e);
        }
    }

    public void rateApp() {
        rateApp("Rate this app", "If you enjoy this app, please take a moment to rate it.", "Rate it", "No, thanks");
    }

    public void rateApp(String dialogTitle, String dialogMessage, String buttonYes, String buttonNo) {
        confirmOpen(dialogTitle, dialogMessage, buttonYes, buttonNo, "market://details?id=" + getPackageName());
    }

    public void openURL(String url) {
        openURL(url, "Open " + url + "?", "Open", "Cancel");
    }

    public void openURL(String url, String dialogMessage, String buttonYes, String buttonNo) {
        confirmOpen(null, dialogMessage, buttonYes, buttonNo, url);
    }

    public void openURLNoPrompt(String url) {
        startActivity(new Intent(Intent.ACTION_VIEW, Uri.parse(url)));
    }

    public void share(String title, String subject, String content) {
        Intent send = new Intent(Intent.ACTION_SEND).setType("text/plain")
                .putExtra(Intent.EXTRA_SUBJECT, subject).putExtra(Intent.EXTRA_TEXT, content);
        startActivity(Intent.createChooser(send, title));
    }

    /** A dialog whose yes button opens the url and whose no button closes it. */
    private void confirmOpen(final String title, final String message, final String yes, final String no, final String url) {
        runOnUiThread(() -> new AlertDialog.Builder(this).setTitle(title).setMessage(message)
                .setPositiveButton(yes, (dialog, which) -> openURLNoPrompt(url))
                .setNegativeButton(no, null).show());
    }
}
