/*
 * Shows one horizontal row of tile sprites in the scrolling field. Awake picks a tk2d sprite
 * collection for the current level type and caches the child sprites. It also measures the tile
 * size from the first child. FieldView calls update to move the row to a level line index and,
 * when given tile ids, to retile it. updateTiles clears each tile's old colliders and child
 * objects, sets the sprite by id and then adds colliders for the level type. Those colliders are
 * either built here or instantiated from ObstaclesFactory prefabs.
 */
using System.Collections.Generic;
using UnityEngine;
using com.torvazo.domain.level;
using com.torvazo.game;
using com.torvazo.domain.level.elements.obstacles;
using com.torvazo.domain.level.elements.enemies;
using com.torvazo.domain.level.elements;
using com.torvazo.game.field.obstacles;
using com.torvazo.game.field.enemies;
namespace com.torvazo.game.field {
	
	public class FieldLineView : MonoBehaviour {
		/// <summary>
		/// Child sprites in transform order; updateTiles maps tileIds[i] onto tiles[i].
		/// </summary>
		private tk2dSprite[] tiles;
		/// <summary>
		/// Renderer bounds of the first tile in world units, used as the size of every tile for
		/// spacing, line height and the row's side extents.
		/// </summary>
		private Vector3 tileSize;
		private tk2dSpriteCollectionData _currentSPCollection;
		public tk2dSprite[] Tiles {
			get {
				return tiles;
			}
		}

		/// <summary>
		/// Awake runs for scene objects before any Start, so tiles and tileSize are ready when
		/// FieldView.Start calls getHeight and update.
		/// </summary>
		void Awake(){
			GameObject spriteCollection = null;
			switch (GameFacade.globalValues.currentLevelType) {
			case LevelType.eJungle:
				spriteCollection = Resources.Load ("Sprite Collection/fields/JungleTiles Data/JungleTiles") as GameObject;
				break;
			case LevelType.eDesert:
				spriteCollection = Resources.Load ("Sprite Collection/fields/DesertTilesCollection Data/DesertTilesCollection") as GameObject;
				break;
			case LevelType.eSnow:
				spriteCollection = Resources.Load ("Sprite Collection/fields/SnowTilesCollection Data/SnowTilesCollection") as GameObject;
				break;
			case LevelType.eCity:
				spriteCollection = Resources.Load ("Sprite Collection/fields/CityTilesCollection Data/CityTilesCollection") as GameObject;
				break;
			case LevelType.eWarZone:
				spriteCollection = Resources.Load ("Sprite Collection/fields/WarZoneTilesCollection Data/WarZoneTilesCollection") as GameObject;			
				break;
			case LevelType.eSpace:
				spriteCollection = Resources.Load ("Sprite Collection/fields/SpaceSpriteCollection Data/SpaceSpriteCollection") as GameObject;			
				break;
			case LevelType.eMars:
				spriteCollection = Resources.Load ("Sprite Collection/fields/MarsTilesCollection Data/MarsTilesCollection") as GameObject;			
				break;
			default:
				spriteCollection = new GameObject();
				break;
			}
			// If the level type matches no case, spriteCollection is an empty GameObject,
			// GetComponent returns null and every tile is given a null collection.
			_currentSPCollection = spriteCollection.GetComponent<tk2dSpriteCollectionData>();
			// Every child must carry a tk2dSprite; a child without one leaves a null entry and
			// SetSprite below throws.
			tiles = new tk2dSprite[gameObject.transform.childCount];
			int index = 0;
			foreach (Transform tile in gameObject.transform) {
				tiles[index] = tile.GetComponent<tk2dSprite>();
				// Sprite named "1" is only a starting image until update supplies the real tile
				// ids.
				tiles[index].SetSprite(_currentSPCollection, "1");
				index++;
			}
			// Needs at least one child, otherwise indexing the empty array throws.
			tileSize = tiles[0].renderer.bounds.size;
		}
		
		public float getHeight() {
			return tileSize.y;
		}
		
		/// <summary>
		/// Half-width of a four-tile row centred on x = 0, e.g. a tile width of 0.8 gives -1.6;
		/// FieldView uses it as the field's left edge.
		/// </summary>
		public float getLeftSide() {
			return tileSize.x * -2;
		}
		
		public float getRightSide() {
			return tileSize.x * 2;
		}
		
		public void update(int lineIndex, List<int> tileIds) {
			transform.localPosition = new Vector3(0, lineIndex * tileSize.y + tileSize.y / 2, transform.localPosition.z);
			if (tileIds != null) {
				updateTiles(tileIds);
			}
		}
		
		/// <summary>
		/// Walks tileIds, so more ids than tiles throws. Fewer ids leave the remaining tiles with
		/// their old sprites and colliders, although the second loop still repositions every tile.
		/// </summary>
		private void updateTiles(List<int> tileIds) {
			for (int i = 0; i < tileIds.Count; i++) {
				if(tiles[i].transform.childCount > 0)
				{
					// Destroys children from the last index down because DestroyImmediate removes
					// each child at once and shifts the indices of later ones.
					for (int j=  tiles[i].transform.GetChildCount () - 1; j >= 0; j--) 
					{
						DestroyImmediate (tiles [i].transform.GetChild (j).gameObject);
					}				
				}
				// Removes the collider added directly to the tile by initWaterTile or initRockTile
				// on an earlier call, so a recycled row does not keep the previous line's shapes.
				if(tiles[i].collider != null)
				{
					DestroyImmediate(tiles[i].collider);
				}

				if (tiles [i].transform.childCount > 0) {
					GameObjectUtils.DeleteAllChildren (tiles [i].gameObject);
				}

				tiles [i].spriteId = tiles [i].GetSpriteIdByName (tileIds [i].ToString ());
				// LevelType.eCity has no case here, so city tiles get sprites but no colliders.
				switch (GameFacade.globalValues.currentLevelType) {
				case LevelType.eJungle:
					initWaterTile(tiles[i], tileIds[i].ToString());
					break;
				case LevelType.eDesert:
					initRockTile(tiles[i], tileIds[i].ToString());
					break;
				case LevelType.eSnow:
					initSnowObstacleTile(tiles[i], tileIds[i].ToString());
					break;
				case LevelType.eWarZone:
					initWarZoneTile(tiles[i], tileIds[i].ToString());
					break;
				case LevelType.eSpace:
					initSpaceTile(tiles[i], tileIds[i].ToString());
					break;
				case LevelType.eMars:
					initMarsTile(tiles[i], tileIds[i].ToString());
					break;
				}
			}
			// x = w*i - w*n/2 + w/2 centres n tiles on 0; with n = 4 and w = 1 the centres are
			// -1.5, -0.5, 0.5 and 1.5. The row then spans -2 to 2, which matches getLeftSide and
			// getRightSide.
			for(int i = 0; i < tiles.Length; i++)
			{
				tiles[i].transform.localPosition = new Vector3(tileSize.x * i - tileSize.x * tiles.Length / 2 + tileSize.x * 0.5f , 0, tiles[i].transform.localPosition.z);
				// Each sprite grows to 1.007 of its spacing, so neighbouring tiles overlap
				// slightly.
				tiles[i].scale = new Vector3(1.007f, 1.007f, 1f);
			}
		}
		
		/// <summary>
		/// Ids 1, 5, 9 and 42 put a trigger collider on the tile itself and switch the tile's own
		/// layer to Water. Id 54 instead adds a child named "water" with a capsule, which the child
		/// cleanup in updateTiles removes later.
		/// </summary>
		private void initWaterTile(tk2dSprite tile, string tileId) {
			if(tileId.Equals("1") || tileId.Equals("5") || tileId.Equals("9")) {
				BoxCollider collider = tile.gameObject.AddComponent<BoxCollider>();
				collider.center = new Vector3(-0.275f, 0, 0);
				collider.size = new Vector3(0.12f, 0.67f, 1);
				collider.gameObject.layer = LayerMask.NameToLayer("Water");
				collider.isTrigger = true;
			} else if(tileId.Equals("42")) {
				SphereCollider collider = tile.gameObject.AddComponent<SphereCollider>();
				collider.center = new Vector3(0.32f, -0.08f, 0);
				collider.radius = 0.12f;
				collider.gameObject.layer = LayerMask.NameToLayer("Water");
				collider.isTrigger = true;
			} else if(tileId.Equals("54")) {
				GameObject center = new GameObject("water");
				center.transform.parent = tile.gameObject.transform;
				center.transform.localPosition = new Vector3(-0.172f, 0.222f, 0f);
				center.layer = LayerMask.NameToLayer("Water");
				CapsuleCollider collider = center.AddComponent<CapsuleCollider>();
				collider.radius = 0.08f;
				collider.height = 0.37f;
				collider.isTrigger = true;
			}
		}
		
		/// <summary>
		/// Each id test is a separate if. Only id "1" adds a collider straight onto the tile, on
		/// layer Obstacle; the other ids go through GameObjectUtils helpers.
		/// </summary>
		private void initRockTile(tk2dSprite tile, string tileId) {
			if(tileId.Equals("1")) {
				// Returns early when the tile already has a collider, so a capsule is never
				// stacked on an existing one.
				if(tile.collider != null) {
					return;
				}
				CapsuleCollider collider = tile.gameObject.AddComponent<CapsuleCollider>();
				// Direction 0 lays the capsule along the tile's local X axis.
				collider.direction = 0;
				collider.center = new Vector3(0.14f, 0.21f, -0.3f);
				collider.radius = 0.078f;
				collider.height = 0.33f;
				collider.gameObject.layer = LayerMask.NameToLayer("Obstacle");
			}
			if(tileId.Equals("3")) {
				GameObjectUtils.CreateSphereCollider(tile.gameObject, new Vector3(-0.08f, -0.06f, -0.3f), 0.07f);
			}
			if(tileId.Equals("8")) {
				GameObjectUtils.CreateSphereCollider(tile.gameObject, new Vector3(0.12f, 0.02f, -0.3f), 0.04f);
			}
			if(tileId.Equals("9")) {
				GameObjectUtils.CreateSphereCollider(tile.gameObject, new Vector3(-0.15f, 0.1f, -0.3f), 0.06f);
			}
			if(tileId.Equals("10")) {
				GameObjectUtils.CreateSphereCollider(tile.gameObject, new Vector3(0.0f, -0.3f, -0.3f), 0.07f);
			}
			if(tileId.Equals("10")) {
				GameObjectUtils.CreateSphereCollider(tile.gameObject, new Vector3(0.0f, -0.3f, -0.3f), 0.07f);
			}
			if(tileId.Equals("41")) {
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(0f, -0.04f, -0.3f), 0.06f, 0.37f);
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(0.2f, -0.3f, -0.3f), 0.06f, 0.26f, -30f);
				GameObjectUtils.CreateSphereCollider(tile.gameObject, new Vector3(0.1f, 0.15f, 0f), 0.04f);
			}
			if(tileId.Equals("42")) {
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(0.16f, 0.06f, -0.3f), 0.05f, 0.45f, 40f);
			}
			if(tileId.Equals("52")) {
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(0.11f, 0.15f, -0.3f), 0.06f, 0.39f, 40f);
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(-0.08f, 0.15f, -0.3f), 0.06f, 0.3f, 90f);
			}
			if(tileId.Equals("53")) {
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(0.02f, -0.26f, -0.3f), 0.03f, 0.17f, 130f);
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(-0.035f, 0, -0.3f), 0.06f, 0.3f, 130f);
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(-0.04f, 0.1f, -0.3f), 0.06f, 0.3f, 80f);
			}
			if(tileId.Equals("54")) {
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(-0.04f, 0.2f, -0.3f), 0.06f, 0.3f, 30f);
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(-0.3f, 0.06f, -0.3f), 0.07f, 0.3f, 90f);
				GameObjectUtils.CreateCapsulColliderChildY(tile.gameObject, new Vector3(-0.3f, 0.02f, -0.3f), 0.07f, 0.3f, 24.3f);
			}
		}

		/// <summary>
		/// Each matching id adds one or two GameObjectUtils box obstacles, given as a centre, a
		/// size and, for most ids, one more float.
		/// </summary>
		private void initSnowObstacleTile(tk2dSprite tile, string tileId) {
			if(tileId.Equals("22")) {
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.148f, 0.077f, 0f), new Vector3(0.24f, 0.34f, 1f));
			}
			if(tileId.Equals("1")) {
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.037f, 0.077f, 0f), new Vector3(0.18f, 0.4f, 1f), 70f);
			}
			if(tileId.Equals("3")) {
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.0655f, 0.077f, 0f), new Vector3(0.17f, 0.5f, 1f), 40.18f);
			}
			if(tileId.Equals("4")) {
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.125f, 0.19f, 0f), new Vector3(0.17f, 0.3f, 1f), 62.24f);
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.11f, 0.16f, 0f), new Vector3(0.15f, 0.38f, 1f), -48.33f);
			}
			if(tileId.Equals("6")) {
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(-0.086f, -0.11f, 0f), new Vector3(0.22f, 0.22f, 1f));
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.06f, 0.174f, 0f), new Vector3(0.34f, 0.27f, 1f));
			}
			if(tileId.Equals("10")) {
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(-0.1295f, 0.1f, 0f), new Vector3(0.14f, 0.14f, 1f));
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.018f, 0.007f, 0f), new Vector3(0.14f, 0.14f, 1f));
			}
			if(tileId.Equals("11")) {
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.008f, 0.03f, 0f), new Vector3(0.14f, 0.54f, 1f), -28.87f);
			}
			if(tileId.Equals("12")) {
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.11f, -0.079f, 0f), new Vector3(0.15f, 0.17f, 1f), -28.87f);
			}
			if(tileId.Equals("14")) {
				GameObjectUtils.CreateBoxObstacle(tile.gameObject, new Vector3(0.106f, 0.1813f, 0f), new Vector3(0.34f, 0.26f, 1f), 0f);
			}
		}

		private void initWarZoneTile(tk2dSprite tile, string tileId) {
            // A null result from the factory means the tile id has no collider, and
            // setTileCollider then does nothing.
            GameObject colliderTile = ObstaclesFactory.instance.GetWarZoneTileCollider(tileId);
            setTileCollider(colliderTile,tile);
		}

		private void initSpaceTile(tk2dSprite tile,string tileId){
            GameObject colliderTile = ObstaclesFactory.instance.GetSpaceTileCollider(tileId);
            setTileCollider(colliderTile, tile);
		}

		private void initMarsTile(tk2dSprite tile,string tileId){
            GameObject colliderTile = ObstaclesFactory.instance.GetMarsTileCollider(tileId);
            setTileCollider(colliderTile, tile);
		}
        /// <summary>
        /// Instantiates a copy of the collider prefab as a child of the tile, so the next
        /// updateTiles removes it with the tile's other children.
        /// </summary>
        void setTileCollider(GameObject colliderTile,tk2dSprite tile)
        {
            if (colliderTile != null)
            {
                GameObject go = Instantiate(colliderTile) as GameObject;
                go.transform.parent = tile.transform;
                // Parenting keeps the copy's world position; zeroing localPosition then snaps it
                // to the tile's centre.
                go.transform.localPosition = Vector3.zero;
            }
        }
	}
}
