/*
 * Tests single components on the few objects a scene would give them instead of whole levels:
 * colour door, decorative bin, random trash pieces, trash variants, and the level-design tools of
 * TrashcanCreator and TrashMakerPoint. Frames advances the engine directly by fixed steps, and
 * Pieces makes child objects, inactive by default, for a component to choose between. The
 * level-tool tests work on the Level1 resource in edit mode or on a started level, and one of them
 * captures Console.Error to check the logged lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Colour door, decorative bin, trash variants and the level design tools, on the few objects a
/// scene would give them.
/// </summary>
public class PartsTests
{
    public PartsTests()
    {
        World.Setup();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Engine.Frame is called directly, one World.Step per frame.
            Engine.Frame(World.Step);
        }
    }

    static List<GameObject> Pieces(Component parent, int count, bool active = false)
    {
        // Each piece is placed under the given component's object and named by its index.
        List<GameObject> pieces = Enumerable.Range(0, count).Select(i => World.Place("Piece" + i, parent).gameObject).ToList();
        pieces.ForEach(piece => piece.SetActive(active));
        return pieces;
    }

    [Fact]
    public void ColorDoor_CyclesItsOwnMaterialForever()
    {
        Renderer door = World.Make<Renderer>("Door");
        Material shared = door.sharedMaterial;
        door.gameObject.AddComponent<ColorDoor>();
        // One frame starts the door; each later 0.299 s step should land on the next colour, shown
        // at half strength: red, green, yellow, then red again.
        Frames(1);
        foreach (Color expected in new[] { Color.red, Color.green, Color.yellow, Color.red })
        {
            Engine.Frame(0.299f);
            Color color = door.material.color;
            // The summed channel gap from half the expected colour must stay within 0.05.
            Assert.InRange(Math.Abs(expected.r * 0.5f - color.r) + Math.Abs(expected.g * 0.5f - color.g) + Math.Abs(expected.b * 0.5f - color.b), 0f, 0.05f);
        }
        // The cycling must work on the renderer's own material, leaving the shared one white and
        // no longer assigned.
        Assert.Equal(Color.white, shared.color);
        Assert.NotSame(shared, door.sharedMaterial);
    }

    [Fact]
    public void TrashcanBarrier_ShowsOnePieceAndOpensTheCap()
    {
        TrashcanBarrier barrier = World.Make<TrashcanBarrier>("Barrier");
        barrier.canCap = World.Place("Cap", barrier);
        barrier.openCanCapRotation = new Vector3(0, 0, 60);
        barrier.trashes = Pieces(barrier, 3);
        Frames(1);
        // Only the cap and one piece remain; the other pieces are destroyed and the trashes list
        // is emptied.
        Assert.Equal(2, barrier.transform.childCount);
        Assert.True(barrier.transform.GetChild(1).gameObject.activeSelf);
        Assert.Empty(barrier.trashes);
        // The start also turns the cap to its open rotation.
        Assert.Equal(60f, barrier.canCap.localRotation.eulerAngles.z);

        barrier.canCap.localRotation = Quaternion.Euler(new Vector3(0, 0, 5));
        // GetCloseCanCapRotation records the current 5° as the closed rotation, so SetClose later
        // restores it.
        barrier.GetCloseCanCapRotation();
        barrier.SetOpenCanCapRotation();
        Assert.Equal(60f, barrier.canCap.localRotation.eulerAngles.z);
        barrier.SetCloseCanCapRotation();
        Assert.Equal(5f, barrier.canCap.localRotation.eulerAngles.z);
        // GetOpenCanCapRotation overwrites the open rotation with the cap's current angle.
        barrier.GetOpenCanCapRotation();
        Assert.Equal(5f, barrier.openCanCapRotation.z);
    }

    [Fact]
    public void RandomTrash_OfBinAndBarrierCanShowEitherOfTwoPieces()
    {
        HashSet<int> barrierPicks = new HashSet<int>(), binPicks = new HashSet<int>();
        // Sixty trials make it very unlikely that a two-way random pick never lands on one of the
        // pieces.
        for (int trial = 0; trial < 60; trial++)
        {
            TrashcanBarrier barrier = World.Make<TrashcanBarrier>("Barrier");
            barrier.canCap = World.Place("Cap", barrier);
            List<GameObject> pieces = Pieces(barrier, 2);
            barrier.trashes = pieces.ToList();
            barrier.RandomTrash();
            barrierPicks.Add(pieces.FindIndex(piece => piece.activeSelf));

            TrashcanControl bin = World.Make<TrashcanControl>("Bin");
            bin.trashes = Pieces(bin, 2);
            bin.RandomTrash();
            binPicks.Add(bin.trashes.IndexOf(bin.currentTrash));
        }
        Assert.Equal(new[] { 0, 1 }, barrierPicks.OrderBy(i => i));
        Assert.Equal(new[] { 0, 1 }, binPicks.OrderBy(i => i));
    }

    [Fact]
    public void TrashRandom_ShowsTheVariantInPlaceAtTheFactoryElseSpawnsACopy()
    {
        // The parent's name decides the behaviour: under TrashFactory the chosen child is shown in
        // place, elsewhere an active copy is made at the root.
        foreach (string parent in new[] { "TrashFactory", "Street" })
        {
            TrashRandom variants = World.Make<TrashRandom>("Variants", World.Place(parent));
            variants.trashTypes = new List<GameObject>();
            List<GameObject> children = Pieces(variants, 3);
            // AddTrashTypes fills the empty list with the children in order.
            variants.AddTrashTypes();
            Assert.Equal(children, variants.trashTypes);

            // With three variants, 7 must wrap to index 1.
            variants.SetTrashType(7);
            Assert.Equal(1, variants.randomIndex);
            Assert.Equal(parent == "TrashFactory", children[1].activeSelf);
            GameObject copy = UnityEngine.Object.FindObjectsOfType<Transform>(false).Select(t => t.gameObject).FirstOrDefault(g => g.name == "Piece1(Clone)");
            Assert.Equal(parent == "Street", copy != null && copy.activeSelf && copy.transform.parent == null);
        }
    }

    [Fact]
    public void LevelTools_PlaceStartPointParkAreasAndTrashPoints()
    {
        // The tools run as in the editor, outside play mode.
        Application.isPlaying = false;
        TrashcanCreator creator = ((GameObject)Resources.Load("Level/Level1")).GetComponent<TrashcanCreator>();
        Transform oldStart = creator.carStartPoint;
        // The old start point is destroyed, which Unity's == reports as null, and a new one is
        // made at the expected spot.
        creator.GetCarStartPoint();
        Assert.True(oldStart == null);
        Assert.Equal(new Vector3(10, 0, 20), creator.transform.Find("CarStartPoint").position);

        ParkArea oldParkArea = creator.trashFactoryTargetParkArea[0];
        creator.GetTrashFactoryParkAreas();
        Assert.True(oldParkArea == null);
        Assert.Equal(new Vector3(10, 0, 10), creator.trashFactoryTargetParkArea[0].transform.position);
        creator.trashFactoryTargetParkArea.Clear();
        // After clearing the list, the park area is found among the creator's children.
        creator.GetChildTrashFactoryTargetParkArea();
        Assert.Equal("ParkArea(Clone)", creator.trashFactoryTargetParkArea.Single().name);

        Transform plant = creator.currentLevelMap.trashfactoryTransform;
        creator.currentLevelData = Main.Sington().GetNowLevelData(3);
        // Level 3 data uses the six points already under the map.
        creator.GetTrashmakerPointList();
        Assert.Equal(6, creator.availableTrashPointList.Count);
        Assert.All(creator.availableTrashPointList, point => Assert.Same(creator.currentLevelMap.transform, point.transform.parent));

        creator.currentLevelData = Main.Sington().GetNowLevelData(2);
        // Level 2 data makes ten new points at distinct positions under the creator itself.
        creator.GetTrashmakerPointList();
        List<TrashMakerPoint> made = creator.availableTrashPointList.ToList();
        Assert.Equal(10, made.Select(point => point.transform.position).Distinct().Count());
        Assert.All(made, point => Assert.Same(creator.transform, point.transform.parent));

        StringWriter errors = new StringWriter();
        TextWriter console = Console.Error;
        Console.SetError(errors);
        // Asking for 13 points destroys the ten made before, yields only 12 and logs a single
        // Death Loops line.
        creator.currentLevelData.randomTrashPointCount = 13;
        creator.CreateRandomAvailableTrashPointList();
        Console.SetError(console);
        Assert.All(made, point => Assert.True(point == null));
        Assert.Equal(12, creator.availableTrashPointList.Count);
        Assert.Single(errors.ToString().Split('\n'), line => line.StartsWith("Death Loops"));

        // DestroyImmediate leaves a null entry in the list, which ClearNullAvailableTrashPoint
        // removes.
        UnityEngine.Object.DestroyImmediate(creator.availableTrashPointList[0].gameObject);
        creator.ClearNullAvailableTrashPoint();
        Assert.Equal(11, creator.availableTrashPointList.Count);
    }

    [Fact]
    public void LevelTools_NextWaveAndABinOnAPoint()
    {
        CarParkGameRule rule = LevelTests.StartLevel(2);
        TrashcanCreator creator = rule.levelTrashcanCreator;
        creator.ShowNextWaveTrashcanCollection();
        Assert.Equal(1, creator.currentShowWaveIndex);
        Assert.Contains(creator.showedTrashcanInfo, bin => bin.createdWaveCountIndex == 1 && bin.enabled);

        TrashMakerPoint point = World.Make<TrashMakerPoint>("Point", null, 7, 9);
        point.trashcanBarrier = World.Make<TrashcanBarrier>("Barrier", point);
        point.trashcanBarrier.trashes = new List<GameObject>();
        TrashcanConnectInfo bin = creator.showedTrashcanInfo[0];
        // A second call on the same point replaces the first: after a frame the first bin and the
        // barrier are gone.
        TrashcanConnectInfo first = point.SetTrashcanConnect(bin);
        TrashcanConnectInfo second = point.SetTrashcanConnect(bin);
        World.Run(World.Step);
        Assert.True(point.trashcanBarrier == null && first == null);
        Assert.Same(second, point.trashcanConnectInfo);
        // The bin kept is moved onto the point, and the point is marked busy.
        Assert.Equal(point.transform.position, second.transform.position);
        Assert.True(point.isBusyNow);

        // Drawing the gizmo for true leaves the gizmo colour red.
        point.DrawGizmo(true);
        Assert.Equal(Color.red, Gizmos.color);
    }
}
