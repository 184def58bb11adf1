package obvazo.android;

import static org.junit.Assert.assertArrayEquals;
import static org.junit.Assert.assertEquals;
import static org.junit.Assert.assertTrue;

import com.unity3d.player.UnityPlayer;

import java.io.File;
import java.util.Arrays;
import java.util.HashSet;

import org.junit.Before;
import org.junit.Rule;
import org.junit.Test;
import org.junit.rules.TemporaryFolder;
import org.junit.runner.RunWith;
import org.robolectric.Robolectric;
import org.robolectric.RobolectricTestRunner;

@RunWith(RobolectricTestRunner.class)
public class FileScanTest {
    @Rule
    public TemporaryFolder folder = new TemporaryFolder();

    private AndroidCommonsActivity activity;

    @Before
    public void setUp() {
        activity = Robolectric.buildActivity(AndroidCommonsActivity.class).setup().get();
        UnityPlayer.messages.clear();
    }

    private String file(String path) throws Exception {
        File file = new File(folder.getRoot(), path);
        file.getParentFile().mkdirs();
        assertTrue(file.createNewFile());
        return file.getAbsolutePath();
    }

    private void scan(String path, String filter) throws Exception {
        activity.scanFiles("/Library", "OnScan", path, filter);
        activity.scanThread.join(10000);
    }

    @Test
    public void scanSendsTheMatchingFilesOfAllSubFolders() throws Exception {
        String song = file("song.MP3");
        String photo = file("albums/2020/beach.jpg");
        String clip = file("albums/clip.mp4");
        file("albums/notes.txt");
        file("mp3");
        scan(folder.getRoot().getPath(), ".mp3|.jpg|.mp4");
        String[] message = UnityPlayer.messages.get(0);
        assertEquals("/Library", message[0]);
        assertEquals("OnScan", message[1]);
        assertEquals(new HashSet<>(Arrays.asList(song, photo, clip)), new HashSet<>(Arrays.asList(message[2].split("\\|"))));
    }

    @Test
    public void scanOfAMissingPathSendsNothingFound() throws Exception {
        scan(new File(folder.getRoot(), "missing").getPath(), ".mp3");
        assertArrayEquals(new String[] {"/Library", "OnScan", ""}, UnityPlayer.messages.get(0));
    }

    @Test
    public void killedScanSendsNothing() throws Exception {
        StringBuilder deep = new StringBuilder();
        for (int i = 0; i < 500; i++) {
            deep.append("d/");
        }
        file(deep + "song.mp3");
        activity.scanFiles("/Library", "OnScan", folder.getRoot().getPath(), ".mp3");
        activity.killFileScan();
        activity.scanThread.join(10000);
        assertTrue(UnityPlayer.messages.isEmpty());
    }
}
