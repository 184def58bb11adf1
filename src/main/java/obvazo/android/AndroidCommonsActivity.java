package obvazo.android;

import android.app.AlertDialog;
import android.content.Intent;
import android.hardware.Sensor;
import android.hardware.SensorEvent;
import android.hardware.SensorEventListener;
import android.hardware.SensorManager;
import android.hardware.camera2.CameraAccessException;
import android.hardware.camera2.CameraCharacteristics;
import android.hardware.camera2.CameraManager;
import android.location.LocationListener;
import android.location.LocationManager;
import android.net.Uri;
import android.os.Bundle;
import android.os.Environment;
import android.os.Looper;
import android.os.Vibrator;
import android.provider.MediaStore;
import android.util.Log;
import android.view.Menu;
import android.view.MenuItem;
import android.widget.Toast;

import com.unity3d.player.UnityPlayer;
import com.unity3d.player.UnityPlayerActivity;

import java.io.File;
import java.util.ArrayList;
import java.util.Arrays;
import java.util.List;
import java.util.Locale;

/**
 * The Unity main activity whose members the C# library AndroidCommons calls by name. Unity calls them from its
 * own thread, so UI work goes through runOnUiThread.
 */
public class AndroidCommonsActivity extends UnityPlayerActivity {
    /** The external storage folder's absolute path, read by AndroidCommons.externalDataPath. */
    public String externalDataPath;

    private static final int CAPTURE_REQUEST = 1;

    private boolean flashOn;
    private File captureFile;
    private String[] captureHandler;
    /** The added options menu items, as {label, handlerGameObject, methodName}; used on the UI thread only. */
    private final List<String[]> menuItems = new ArrayList<>();
    private volatile double[] geolocation;
    private final LocationListener locationListener = location ->
            geolocation = new double[] {location.getLatitude(), location.getLongitude(), location.getAltitude()};
    private volatile float light;
    private final SensorEventListener lightListener = new SensorEventListener() {
        @Override
        public void onSensorChanged(SensorEvent event) {
            light = event.values[0];
        }

        @Override
        public void onAccuracyChanged(Sensor sensor, int accuracy) {
        }
    };
    /** The latest file scan; package-visible so that tests can wait for it. */
    volatile Thread scanThread;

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

    public void takePicture(String handlerGameObject, String methodName) {
        capture(new Intent(MediaStore.ACTION_IMAGE_CAPTURE), "IMG_", ".jpg", handlerGameObject, methodName);
    }

    public void shootVideo(String handlerGameObject, String methodName, int maxDurationSec, boolean mmsQuality) {
        Intent intent = new Intent(MediaStore.ACTION_VIDEO_CAPTURE).putExtra(MediaStore.EXTRA_DURATION_LIMIT, maxDurationSec)
                .putExtra(MediaStore.EXTRA_VIDEO_QUALITY, mmsQuality ? 0 : 1);
        capture(intent, "VID_", ".mp4", handlerGameObject, methodName);
    }

    /** Starts the camera saving to a new file under externalDataPath; onActivityResult sends that file's path. */
    private void capture(Intent intent, String prefix, String extension, String handlerGameObject, String methodName) {
        captureFile = new File(externalDataPath, prefix + System.currentTimeMillis() + extension);
        captureHandler = new String[] {handlerGameObject, methodName};
        startActivityForResult(intent.putExtra(MediaStore.EXTRA_OUTPUT, Uri.fromFile(captureFile)), CAPTURE_REQUEST);
    }

    @Override
    protected void onActivityResult(int requestCode, int resultCode, Intent data) {
        super.onActivityResult(requestCode, resultCode, data);
        if (requestCode == CAPTURE_REQUEST) {
            String path = resultCode == RESULT_OK ? captureFile.getAbsolutePath() : "";
            UnityPlayer.UnitySendMessage(captureHandler[0], captureHandler[1], path);
        }
    }

    public void openFile(String handlerGameObject, String methodName) {
        choose(new File(externalDataPath), false, null, handlerGameObject, methodName);
    }

    public void openDirectory(String handlerGameObject, String methodName) {
        openDirectory(handlerGameObject, methodName, "Choose a folder");
    }

    public void openDirectory(String handlerGameObject, String methodName, String title) {
        choose(new File(externalDataPath), true, title, handlerGameObject, methodName);
    }

    /**
     * Lists a folder in a dialog: picking a folder (or "..") lists that one, picking a file sends its path, and
     * cancel sends "". A folder chooser leaves files out and has a button that sends the shown folder.
     */
    private void choose(final File folder, final boolean foldersOnly, final String title,
            final String handlerGameObject, final String methodName) {
        final List<File> entries = new ArrayList<>();
        final List<String> names = new ArrayList<>();
        if (folder.getParentFile() != null) {
            entries.add(folder.getParentFile());
            names.add("..");
        }
        File[] children = folder.listFiles();
        if (children != null) {
            Arrays.sort(children);
            for (File child : children) {
                if (child.isDirectory() || !foldersOnly) {
                    entries.add(child);
                    names.add(child.isDirectory() ? child.getName() + "/" : child.getName());
                }
            }
        }
        runOnUiThread(() -> {
            AlertDialog.Builder builder = new AlertDialog.Builder(this)
                    .setTitle(title == null ? folder.getAbsolutePath() : title)
                    .setItems(names.toArray(new String[0]), (dialog, which) -> {
                        File picked = entries.get(which);
                        if (picked.isDirectory()) {
                            choose(picked, foldersOnly, title, handlerGameObject, methodName);
                        } else {
                            UnityPlayer.UnitySendMessage(handlerGameObject, methodName, picked.getAbsolutePath());
                        }
                    })
                    .setNegativeButton("Cancel", (dialog, which) -> dialog.cancel())
                    .setOnCancelListener(dialog -> UnityPlayer.UnitySendMessage(handlerGameObject, methodName, ""));
            if (foldersOnly) {
                builder.setPositiveButton("Choose", (dialog, which) ->
                        UnityPlayer.UnitySendMessage(handlerGameObject, methodName, folder.getAbsolutePath()));
            }
            builder.show();
        });
    }

    public void addOptionsMenuItem(String label, String handlerGameObject, String methodName) {
        runOnUiThread(() -> {
            menuItems.add(new String[] {label, handlerGameObject, methodName});
            invalidateOptionsMenu();
        });
    }

    public void clearOptionsMenu() {
        runOnUiThread(() -> {
            menuItems.clear();
            invalidateOptionsMenu();
        });
    }

    public void openOptionsMenuOnUIThread() {
        runOnUiThread(this::openOptionsMenu);
    }

    public void closeOptionsMenuOnUIThread() {
        runOnUiThread(this::closeOptionsMenu);
    }

    @Override
    public boolean onCreateOptionsMenu(Menu menu) {
        for (int i = 0; i < menuItems.size(); i++) {
            menu.add(Menu.NONE, i, i, menuItems.get(i)[0]);
        }
        return super.onCreateOptionsMenu(menu);
    }

    /** An added item sends its label to its handler. */
    @Override
    public boolean onOptionsItemSelected(MenuItem item) {
        int id = item.getItemId();
        if (id < 0 || id >= menuItems.size()) {
            return super.onOptionsItemSelected(item);
        }
        String[] picked = menuItems.get(id);
        UnityPlayer.UnitySendMessage(picked[1], picked[2], picked[0]);
        return true;
    }

    public void startLocalization() {
        startLocalization(1000, 1);
    }

    /** Asks for GPS fixes at most every minTime milliseconds and minDistance meters, delivered on the UI thread. */
    public void startLocalization(long minTime, float minDistance) {
        getSystemService(LocationManager.class).requestLocationUpdates(LocationManager.GPS_PROVIDER, minTime, minDistance,
                locationListener, Looper.getMainLooper());
    }

    public void stopLocalization() {
        getSystemService(LocationManager.class).removeUpdates(locationListener);
    }

    /** Latitude, longitude and altitude of the latest fix; null before the first. */
    public double[] getGeolocation() {
        return geolocation;
    }

    public void startSensor() {
        SensorManager sensors = getSystemService(SensorManager.class);
        sensors.registerListener(lightListener, sensors.getDefaultSensor(Sensor.TYPE_LIGHT), SensorManager.SENSOR_DELAY_NORMAL);
    }

    public void stopSensor() {
        getSystemService(SensorManager.class).unregisterListener(lightListener);
    }

    /** The light sensor's latest value. */
    public float getSensor() {
        return light;
    }

    /**
     * Walks path and its sub-folders on a background thread for files whose names end, ignoring case, with one of
     * the |-separated extensions, then sends their paths joined by |. A killed scan sends nothing.
     */
    public void scanFiles(String handlerGameObject, String methodName, String path, String filter) {
        String[] extensions = filter.toLowerCase(Locale.ROOT).split("\\|");
        Thread scan = new Thread(() -> {
            StringBuilder found = new StringBuilder();
            walk(new File(path), extensions, found);
            if (!Thread.currentThread().isInterrupted()) {
                UnityPlayer.UnitySendMessage(handlerGameObject, methodName, found.toString());
            }
        });
        scanThread = scan;
        scan.start();
    }

    private static void walk(File folder, String[] extensions, StringBuilder found) {
        File[] children = folder.listFiles();
        if (children == null) {
            return;
        }
        for (File child : children) {
            if (Thread.currentThread().isInterrupted()) {
                return;
            }
            if (child.isDirectory()) {
                walk(child, extensions, found);
                continue;
            }
            String name = child.getName().toLowerCase(Locale.ROOT);
            for (String extension : extensions) {
                if (name.endsWith(extension)) {
                    found.append(found.length() > 0 ? "|" : "").append(child.getAbsolutePath());
                    break;
                }
            }
        }
    }

    public void killFileScan() {
        Thread scan = scanThread;
        if (scan != null) {
            scan.interrupt();
        }
    }
}
