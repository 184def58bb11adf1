package obvazo.android;

import static org.junit.Assert.assertArrayEquals;
import static org.junit.Assert.assertEquals;
import static org.junit.Assert.assertNull;
import static org.robolectric.Shadows.shadowOf;

import android.hardware.Sensor;
import android.hardware.SensorManager;
import android.location.Location;
import android.location.LocationManager;
import android.location.LocationRequest;
import android.os.Looper;
import android.view.Menu;

import com.unity3d.player.UnityPlayer;

import org.junit.Before;
import org.junit.Test;
import org.junit.runner.RunWith;
import org.robolectric.Robolectric;
import org.robolectric.RobolectricTestRunner;
import org.robolectric.shadows.SensorEventBuilder;
import org.robolectric.shadows.ShadowSensor;

@RunWith(RobolectricTestRunner.class)
public class MenuLocationSensorTest {
    private AndroidCommonsActivity activity;

    @Before
    public void setUp() {
        activity = Robolectric.buildActivity(AndroidCommonsActivity.class).setup().get();
        UnityPlayer.messages.clear();
    }

    /** The options menu as Android builds it when it opens. */
    private Menu openMenu() {
        activity.openOptionsMenuOnUIThread();
        shadowOf(Looper.getMainLooper()).idle();
        return shadowOf(activity).getOptionsMenu();
    }

    private void fix(LocationManager locations, double latitude, double longitude, double altitude) {
        Location location = new Location(LocationManager.GPS_PROVIDER);
        location.setLatitude(latitude);
        location.setLongitude(longitude);
        location.setAltitude(altitude);
        shadowOf(locations).simulateLocation(location);
        shadowOf(Looper.getMainLooper()).idle();
    }

    private void light(SensorManager sensors, Sensor sensor, float value) {
        shadowOf(sensors).sendSensorEventToListeners(SensorEventBuilder.newBuilder(sensor, new float[] {value}).build());
    }

    @Test
    public void menuItemsShowTheirLabelsAndSendThemToTheirOwnHandlers() {
        activity.addOptionsMenuItem("Help", "/Menu", "OnHelp");
        activity.addOptionsMenuItem("Quit", "/Game", "OnQuit");
        Menu menu = openMenu();
        assertEquals(2, menu.size());
        assertEquals("Help", menu.getItem(0).getTitle());
        assertEquals("Quit", menu.getItem(1).getTitle());
        activity.onOptionsItemSelected(menu.getItem(1));
        activity.onOptionsItemSelected(menu.getItem(0));
        assertArrayEquals(new String[] {"/Game", "OnQuit", "Quit"}, UnityPlayer.messages.get(0));
        assertArrayEquals(new String[] {"/Menu", "OnHelp", "Help"}, UnityPlayer.messages.get(1));
        activity.clearOptionsMenu();
        assertEquals(0, openMenu().size());
    }

    @Test
    public void geolocationFollowsFixesUntilStopped() {
        LocationManager locations = activity.getSystemService(LocationManager.class);
        activity.startLocalization();
        assertNull(activity.getGeolocation());
        fix(locations, 41.39, 2.17, 12);
        assertArrayEquals(new double[] {41.39, 2.17, 12}, activity.getGeolocation(), 0);
        activity.stopLocalization();
        fix(locations, 40.42, -3.70, 650);
        assertArrayEquals(new double[] {41.39, 2.17, 12}, activity.getGeolocation(), 0);
    }

    @Test
    public void startLocalizationPassesItsRateOn() {
        activity.startLocalization(5000, 25f);
        LocationRequest request =
                shadowOf(activity.getSystemService(LocationManager.class)).getLocationRequests(LocationManager.GPS_PROVIDER).get(0);
        assertEquals(5000, request.getIntervalMillis());
        assertEquals(25f, request.getMinUpdateDistanceMeters(), 0);
    }

    @Test
    public void sensorKeepsTheLatestLightUntilStopped() {
        SensorManager sensors = activity.getSystemService(SensorManager.class);
        Sensor sensor = ShadowSensor.newInstance(Sensor.TYPE_LIGHT);
        shadowOf(sensors).addSensor(sensor);
        activity.startSensor();
        light(sensors, sensor, 320f);
        assertEquals(320f, activity.getSensor(), 0);
        activity.stopSensor();
        light(sensors, sensor, 5f);
        assertEquals(320f, activity.getSensor(), 0);
    }
}
