/*
 * Builds a Planex from three template transforms with given lengths and steps the static Engine
 * frame by frame. It checks how many tiles each strip clones, how far the tiles move per frame at
 * a set tempo, and that a tile passing behind jumps to the front. Engine.Reset runs first to clear
 * objects left from other tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RoadTests
{
    static Transform Template(string name, float length)
    {
        var go = new GameObject(name);
        // Only the bounds size is set. Its z, 10 for road and 60 for land and traffic, is the tile
        // length that Planex clones from.
        go.AddComponent<Renderer>().bounds.size = new Vector3(10, 1, length);
        return go.transform;
    }

    [Fact]
    public void TilesAreClonedScrollAtTheTempoAndJumpToTheFront()
    {
        Engine.Reset();
        Planex planex = new GameObject("planex").AddComponent<Planex>();
        planex.model3d_strasse = Template("road", 10);
        planex.model3d_landschaft = Template("land", 60);
        planex.model3d_gegenverkehr = Template("traffic", 60);
        Engine.Frame(0.1f);
        // These templates give 21 road tiles and 2 each of land and traffic.
        Assert.Equal(21, Engine.Objects.Count(o => o.name == "road"));
        Assert.Equal(2, Engine.Objects.Count(o => o.name == "land"));
        Assert.Equal(2, Engine.Objects.Count(o => o.name == "traffic"));

        planex.Tempo(10);
        var road = (GameObject)planex.strasse.abschnittsliste[0];
        var traffic = (GameObject)planex.gegenverkehr.abschnittsliste[0];
        float roadZ = road.transform.position.z, trafficZ = traffic.transform.position.z;
        Engine.Frame(0.1f);
        // At tempo 10, one 0.1 s frame moves a road tile back 1 and a traffic tile 1.5.
        Assert.Equal(roadZ - 1, road.transform.position.z, 3);
        Assert.Equal(trafficZ - 1.5f, traffic.transform.position.z, 3);

        // The loop runs while the tile keeps moving back by at least 1 per frame. It stops on the
        // frame the tile jumps, with roadZ holding its last position, which must be -38 or less.
        while (road.transform.position.z <= roadZ - 1) { roadZ = road.transform.position.z; Engine.Frame(0.1f); }
        Assert.True(roadZ <= -38, "a tile jumps only once past the reset point");
        float[] others = planex.strasse.abschnittsliste.Cast<GameObject>().Where(o => o != road).Select(o => o.transform.position.z).ToArray();
        Assert.True(road.transform.position.z > others.Max(), "the tile went to the front");
        // After 60 more frames, every land tile's x is a multiple of 200 and at least one land
        // tile lies beyond z 60.
        for (int i = 0; i < 60; i++) Engine.Frame(0.1f);
        Assert.All(planex.landschaft.abschnittsliste.Cast<GameObject>(), o => Assert.Equal(0, o.transform.position.x % 200));
        Assert.Contains(planex.landschaft.abschnittsliste.Cast<GameObject>(), o => o.transform.position.z > 60);
    }
}
