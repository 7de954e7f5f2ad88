/*
 * Runs a vertically scrolling field from a fixed pool of FieldLineView rows, one per child. Start
 * lays each row at its line index, builds border colliders from the row size and level length, and
 * places obstacles and enemies from level data. That data uses a grid 2048 units wide. Update
 * recycles rows as the camera moves, so the pool covers the level lines startLine to endLine. The
 * row leaving one end is moved to the other end and retiled. bottomLine and topLine are found
 * again after each move, and the borders are measured from bottomLine.
 */
using UnityEngine;
using com.torvazo.domain.level;
using com.torvazo.domain.level.elements.obstacles;
using com.torvazo.game.field.obstacles;
using com.torvazo.domain.level.elements.enemies;
using com.torvazo.game.field.enemies;
using com.torvazo.domain.units.enemies;
using com.torvazo.game.camera;

namespace com.torvazo.game.field {
	public class FieldView : MonoBehaviour {
		
		[SerializeField]
		private Transform mainCameraTransform;
		
		private FieldLineView[] lines;
		private FieldLineView bottomLine;
		private FieldLineView topLine;
		/// <summary>
		/// Window of level lines currently shown; endLine - startLine stays equal to the row count
		/// minus one.
		/// </summary>
		private int startLine;
		private int endLine;
		/// <summary>
		/// Taken from the first row, so all rows are assumed to share one tile height.
		/// </summary>
		private float lineHeight;
		private LevelInfo levelInfo;
		
		public float leftBorder {
			get;
			private set;
		}
		
		public float topBorder {
			get;
			private set;
		}
		
		public float rightBorder {
			get;
			private set;
		}
		
		public float bottomBorder {
			get;
			private set;
		}
		
		public FieldLineView[] Lines {
			get{
				return lines;
			}
		}
		
		/// <summary>
		/// initBorders must run before initObstacles and initEnemies, which place objects from
		/// leftBorder, rightBorder and topBorder. The counter is reset before separators are added.
		/// </summary>
		private void Start() {

            EnemySettings.instance.Load();

			lines = new FieldLineView[transform.childCount];
			levelInfo = LevelsInfo.instance.getLevelInfo();
			for (int i = 0; i < transform.childCount; i++) {
				lines[i] = transform.GetChild(i).GetComponent<FieldLineView>();
				lines[i].update(i, levelInfo.getTiles(i));
			}
			startLine = 0;
			endLine = transform.childCount - 1;
			lineHeight = lines[0].getHeight();
			changeBottomLine();
			changeTopLine();
            EnemiesCountController.instance.Reset();
			initBorders();
			initObstacles();
			initEnemies();
			CameraSettings.instance.Init();
			GameFacade.instance.gameController.SpecialMissionStart();
		}
		
		private void initBorders() {
			// Lower edge of the lowest row. With row 0 centred at world y 0.5 and height 1,
			// bottomBorder is 0, and a 20-line level puts topBorder at 20.
			bottomBorder = bottomLine.transform.position.y - lineHeight / 2;
			topBorder = bottomBorder + lineHeight * levelInfo.getFieldLength();
			leftBorder = bottomLine.getLeftSide();
			rightBorder = bottomLine.getRightSide();
			
			// Side walls are 0.2 thick and stand just outside leftBorder and rightBorder. They are
			// as tall as the field and centred at half the field height.
			GameObject border = new GameObject("leftBorder");
			border.tag = "Default";
			border.layer = LayerMask.NameToLayer("Border");
			border.transform.parent = transform;
			BoxCollider collider = border.AddComponent<BoxCollider>();
			collider.size = new Vector3(0.2f, topBorder - bottomBorder, 4);
			border.transform.position = new Vector3(leftBorder - collider.size.x / 2, (topBorder - bottomBorder) / 2, gameObject.transform.position.z);
			
			border = new GameObject("rightBorder");
            border.tag = "Default";
			border.layer = LayerMask.NameToLayer("Border");
			border.transform.parent = transform;
			collider = border.AddComponent<BoxCollider>();
			collider.size = new Vector3(0.2f, topBorder - bottomBorder, 4);
			border.transform.position = new Vector3(rightBorder + collider.size.x / 2, (topBorder - bottomBorder) / 2, gameObject.transform.position.z);
			
			// Centre at rightBorder - 0.05, so this 0.1-wide box fills the strip from rightBorder
			// - 0.1 to rightBorder inside the field, on layer ObstacleConst.
			border = new GameObject("treeBorder");
			border.tag = "Default";
			border.layer = LayerMask.NameToLayer("ObstacleConst");
			border.transform.parent = transform;
			collider = border.AddComponent<BoxCollider>();
			collider.size = new Vector3(0.1f, topBorder - bottomBorder, 4);
			border.transform.position = new Vector3(rightBorder - 0.1f + collider.size.x / 2, (topBorder - bottomBorder) / 2, gameObject.transform.position.z);

			border = new GameObject("bottomBorder");
			border.tag = "Default";
			border.layer = LayerMask.NameToLayer("Border");
			border.transform.parent = transform;
			collider = border.AddComponent<BoxCollider>();
			collider.size = new Vector3(rightBorder - leftBorder, 0.2f, 4);
			// Bottom wall spans the full field width and sits 0.2 thick just below bottomBorder.
			border.transform.position = new Vector3(0, bottomBorder - collider.size.y / 2, gameObject.transform.position.z);
		}
		
		private void initObstacles() {
            // A scene object named Obstacles must exist, since each obstacle is parented to it.
            GameObject obstaclesGO = GameObject.Find("Obstacles");
			// Level coordinates run 0 to 2048 across the field width, with y counted down from
			// topBorder. Width 4 and leftBorder -2 put x = 1024 at world x 0, and y = 0 at
			// topBorder.
			float onePoint = (rightBorder - leftBorder) / 2048;
			foreach(ObstacleInfo obstacle in levelInfo.getObstacles()) {
				GameObject obstacleGo = ObstaclesFactory.instance.getObstacle(obstacle);
                if (obstacleGo == null)
                {
                    continue;
                }
				obstacleGo.transform.parent = obstaclesGO.transform;
				obstacleGo.transform.position = new Vector3(obstacle.x * onePoint + leftBorder, topBorder - obstacle.y * onePoint, -0.1f);
                // Separator positions are registered here and linked to enemies by
                // LinkSeparatorEnemies at the end of initEnemies.
                if (obstacle.type == ObstacleType.eSeparator)
                {
                    EnemiesCountController.instance.AddSeparator(obstacleGo.transform.position);
                }
			}
		}
		
		private void initEnemies() {
            GameObject enemiesGO = GameObject.Find("Enemies");
			float onePoint = (rightBorder - leftBorder) / 2048;
			foreach(EnemyInfo enemy in levelInfo.getEnemies())
            {
                // A jet entry is skipped whenever any object tagged Jet is already in the scene.
                if (enemy.type == EnemyType.eJet)
                {
                    GameObject[] enemyGOs = GameObject.FindGameObjectsWithTag("Jet");
                    if (enemyGOs.Length > 0)
                    {
                        continue;
                    }
                }
				GameObject enemyGo = EnemyFactory.instance.GetEnemy(enemy.type);
                if (enemyGo == null)
                {
                    continue;
                }
				enemyGo.transform.parent = enemiesGO.transform;
				enemyGo.transform.position = new Vector3(enemy.x * onePoint + leftBorder, topBorder - enemy.y * onePoint, -0.1f);
                // Every enemy except plane enemies is registered with the counter through its
                // first child, so those prefabs need at least one child.
                if (enemyGo.GetComponent<EnemyPlaneBehaviour>() == null)
                {
                    EnemiesCountController.instance.AddEnemies(enemyGo.transform.GetChild(0).gameObject);
                }
			}
            EnemiesCountController.instance.LinkSeparatorEnemies();
		}
		
		/// <summary>
		/// Moves at most one row per frame; the return after the first branch keeps both branches
		/// from running together. A large camera jump is caught up over several frames.
		/// </summary>
		void Update() {
			if (startLine > 0) {
				// When the top row's lower edge is more than 2.5 lines above the camera, that row
				// becomes line startLine - 1 at the bottom. With height 1 and camera y 10, it
				// moves once its lower edge passes 12.5.
				if (topLine.transform.position.y - lineHeight / 2 > mainCameraTransform.transform.position.y + lineHeight * 2.5f) {
					startLine--;
					endLine--;
					topLine.update(startLine, levelInfo.getTiles(startLine));
					changeBottomLine();
					changeTopLine();
					return;
				}
			}
			// Keeps endLine within the last level line, just as the check above keeps startLine at
			// 0 or more.
			if (endLine < levelInfo.getFieldLength() - 1) {
				// Mirror case: when the bottom row's upper edge is more than 2.5 lines below the
				// camera, it becomes the new top row at endLine + 1.
				if (bottomLine.transform.position.y + lineHeight / 2 < mainCameraTransform.transform.position.y - lineHeight * 2.5f) {
					startLine++;
					endLine++;
					bottomLine.update(endLine, levelInfo.getTiles(endLine));
					changeBottomLine();
					changeTopLine();
				}
			}
		}	
		
		/// <summary>
		/// Linear scan for the lowest world y; on a tie the earlier row in lines wins.
		/// </summary>
		private void changeBottomLine() {
			bottomLine = lines[0];
			foreach (FieldLineView line in lines) {
				if (bottomLine.transform.position.y > line.transform.position.y) {
					bottomLine = line;
				}
			}
		}
		
		/// <summary>
		/// Same scan for the highest world y.
		/// </summary>
		private void changeTopLine() {
			topLine = lines[0];
			foreach (FieldLineView line in lines) {
				if (topLine.transform.position.y < line.transform.position.y) {
					topLine = line;
				}
			}
		}
	}
}
