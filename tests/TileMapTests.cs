using tk2dRuntime.TileMap;
using UnityEngine;
using Xunit;

// Job 32: the tile-map builders on a map small enough to count by hand (built as examples/tilemap does).
public class TileMapTests : TestEnv
{
	[Fact]
	public void Job32_BuildersMakeEachChunksMeshAndCollider()
	{
		tk2dSpriteCollectionData collection = new GameObject("Tiles").AddComponent<tk2dSpriteCollectionData>();
		collection.materials = new Material[] { new Material(), new Material() };
		collection.spriteDefinitions = new[] { Tile(0, tk2dSpriteDefinition.ColliderType.Box), Tile(1, tk2dSpriteDefinition.ColliderType.None) };
		tk2dTileMapData data = ScriptableObject.CreateInstance<tk2dTileMapData>();
		data.tileSize = new Vector3(1f, 1f, 0f);
		data.tilePrefabs = new Object[2];
		data.sortMethod = tk2dTileMapData.SortMethod.BottomLeft;
		data.Layers = new LayerInfo[] { new LayerInfo { name = "Ground" } };
		tk2dTileMap map = new GameObject("TileMap").AddComponent<tk2dTileMap>();
		map.data = data;
		map.spriteCollection = collection;
		map.partitionSizeX = 2;
		map.partitionSizeY = 2;
		map.Layers = new[] { new Layer(4, 2, 2, 2) };
		map.ColorChannel = new ColorChannel(4, 2, 2, 2);
		Layer ground = map.Layers[0];
		ground.SetTile(0, 0, 0);  // chunk (0,0): two boxes side by side
		ground.SetTile(1, 0, 0);
		ground.SetTile(3, 1, 1);  // chunk (1,0): one tile of the second material, no collider

		BuilderUtil.CreateRenderData(map);
		RenderMeshBuilder.Build(map, false, true);
		ColliderBuilder.Build(map, true);

		SpriteChunk boxes = ground.GetChunk(0, 0), plain = ground.GetChunk(1, 0);
		Assert.Equal(8, boxes.mesh.vertices.Length);       // two quads
		Assert.Equal(4, boxes.mesh.triangles.Length / 3);
		Assert.Equal(new Vector3(1.5f, 0.5f, 0f), boxes.mesh.vertices[7]);
		Assert.Equal(12, boxes.colliderMesh.vertices.Length);   // 16 corners, 4 shared by the two boxes
		Assert.Equal(12, boxes.colliderMesh.triangles.Length / 3); // 8 faces each, less the shared wall's 2 + 2
		Assert.Equal(4, plain.mesh.vertices.Length);
		Assert.Equal(2, plain.mesh.triangles.Length / 3);
		Assert.Equal(new[] { collection.materials[1] }, plain.gameObject.renderer.materials);
		Assert.Null(plain.colliderMesh);
	}

	// A unit quad centred on its tile; a box collider is its centre and half-extents.
	static tk2dSpriteDefinition Tile(int materialId, tk2dSpriteDefinition.ColliderType collider)
	{
		tk2dSpriteDefinition def = new tk2dSpriteDefinition();
		def.positions = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
		def.uvs = new Vector2[4];
		def.indices = new[] { 0, 2, 1, 2, 3, 1 };
		def.materialId = materialId;
		def.untrimmedBoundsData = new[] { Vector3.zero, new Vector3(1f, 1f, 0f) };
		def.colliderType = collider;
		def.colliderVertices = new[] { Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f) };
		return def;
	}
}
