/*
 * Unity component at the root of the bubble grid. In Awake it registers itself with gameplay,
 * creates the matrix, executor, mover and caster through their builders, and then configures them.
 * Configuring after Build works for the executor and caster because each Build returns the very
 * object its builder keeps filling. PopulateGrid lays out a level from its data, and most other
 * members pass calls straight to the matrix or the executor.
 */
using static Utils;
using System.Collections.Generic;
using UnityEngine;

public class BubbleGridManager : MonoBehaviour
{
    [SerializeField]
    private BubbleFactory factory;

    [SerializeField]
    [Tooltip("This field is used to get size of all bubble")]
    private Sprite sampleSprite;

    [SerializeField]
    private float distanceRatioPerRow;
    
    [SerializeField]
    private Boundary wallBoundary;

    public Boundary WallBoundary {
        get {
            return this.wallBoundary;
        }
    }
    
    private Vector3 originalPosition;
    private float moveWaitTime;

    /// <summary>
    /// A shot is allowed only when the mover is still and no explosion effect is playing.
    /// </summary>
    public bool isReadyForNextShot {
        get {
            return !this.mover.IsMoving && !this.executor.IsDisplayEffect;
        }
    }

    public void MarkAsShot() {
        this.mover.SetFlag();
    }

    public void SetWaitTime(float waitTime) {
        this.moveWaitTime = waitTime;
    }

    private BubbleGridMatrix.Builder matrixBuilder;
    private BubbleGridExecutor.Builder executorBuilder;
    private BubbleGridCaster.Builder casterBuilder;
    private BubbleGridMover.Builder moverBuilder;

    public BubbleGridMatrix matrix;
    public BubbleGridExecutor executor;
    public BubbleGridCaster caster;
    public BubbleGridMover mover;

    public int MaxSpecialBubble {
        get {
            return this.matrix.MaxSpecialBubble;
        }
    }

    [SerializeField]
    private RepositionElement[] repositionElements;

    private Coroutine specialEffect;

    private void Awake() {
        GameSystem.Gameplay.RegisterGridManager(this);
        factory.Init();

        // build matrix
        Vector3 p1 = new Vector3(-2.5f, 3.48f, 0f);
        Vector3 p2 = new Vector3(2.5f, 0.13f, 0f);

        matrixBuilder = new BubbleGridMatrix.Builder();
        this.matrix = matrixBuilder.Build();

        executorBuilder = new BubbleGridExecutor.Builder();
        this.executor = executorBuilder.Build();

        moverBuilder = new BubbleGridMover.Builder();
        this.mover = moverBuilder.Build();
       
        casterBuilder = new BubbleGridCaster.Builder();
        this.caster = casterBuilder.Build();

        // The matrix must be configured before the executor, caster and mover read manager.matrix
        // below.
        matrixBuilder.SetManager(this)
            .SetWidth(10)
            .SetGameBoundary(p1, p2)
            .SetSpriteScale(0.72f)
            .SetRoot(this.transform)
            .SetDistanceRatioRow(this.distanceRatioPerRow)
            .Final();
        
        executorBuilder.InitInfo(this);
        casterBuilder.InitInfo(this);
        // The mover takes the current root transform position as its original position, which
        // PopulateGrid later resets to.
        moverBuilder.InitInfo(this)
            .SetRoot(this.transform)
            .SetOriginalPosition();

        foreach (RepositionElement re in repositionElements) {
            re.Init();
        }
    }

    /// <summary>
    /// Clears the grid, then places one bubble per nonzero cell, row by row. Odd rows shift right
    /// by half a bubble, and rows step down by distanceRatioPerRow times BubbleSize. For example,
    /// with BubbleSize 0.5 and ratio 0.87, row 3, column 2 lands at x = 0.25 + 1.0 = 1.25 and y =
    /// -1.305.
    /// </summary>
    public void PopulateGrid(LevelJSON lvlJSON) {
        matrix.Clear();
        factory.ClearAll();
        this.mover.SetPositionToOriginal();

        Vector3 position = Vector3.zero, addPos = Vector3.zero;

        for (int i=0; i<lvlJSON.rowNum; i++) {
            addPos.x = 0f + (i % 2 == 0 ? 0f : 0.5f) * this.matrix.BubbleSize;
            addPos.y = -i * this.distanceRatioPerRow * this.matrix.BubbleSize;

            for (int j=0; j<lvlJSON.colNum; j++) {
                // The cell index uses the matrix's GridWidth as the row stride, and cells is read
                // at that same index.
                int index = (i * matrix.GridWidth) + (j);

                if (lvlJSON.cells[index] != 0) {
                    position.y = addPos.y; // line height
                    position.x = addPos.x + j * this.matrix.BubbleSize;

                    Bubble item = factory.GetInstance();
                    item.SetData(position, matrix.BubbleScale, j, lvlJSON.cells[index]);

                    matrix.bubbleList.Add(item);
                    item.name = "Bubble - " + index;
                } else {
                    // A null keeps bubbleList positions aligned with grid indices for empty cells.
                    matrix.bubbleList.Add(null);
                }
            }
        }

        GameSystem.Gameplay.Get<BubbleCannon>().LoadAmmo();
        // Special bubbles are counted only after the list has been filled.
        matrixBuilder.CountSpecialBird();

        System.GC.Collect();

        SUGame.Get<SUAdmob>().ShowBanner();

        UISystem.GetPanel<PanelGameplay>().UpdateScore();

        // The mover runs with true only here, after a fresh layout; the other calls pass false.
        this.mover.UpdatePosition(true);
        this.PlaceRepositionElementAtStart();
    }

    public void PlaceRepositionElementAtStart() {
        foreach(RepositionElement re in repositionElements) {
            re.PlaceAtStart();
        }
        GameSystem.Gameplay.Get<WitchControl>().Animation_Normal();
    }

    public void AnimateRepositionElement(float translateTime) {
         foreach(RepositionElement re in repositionElements) {
            re.Reposition(translateTime);
        }
    }

    public void StartGame() {
        this.mover.UpdatePosition(false);
    }

    #region Grid Manager Method

    public Vector3 GetNearestAvaiablePosition(Vector3 worldPosition, out int index) {
        return matrix.GetNearestAvaiablePosition(worldPosition, out index);
    }
    
    /// <summary>
    /// Cài đặt bubble vào vị trí của index.
    /// </summary>
    public void Occupy(Bubble b, int index) {
        matrix.Occupy(b, index);
    }

    public void Remove(Bubble b) {
        matrix.Remove(b);
    }

    public void RemoveAndSweep(Bubble b) {
        matrix.RemoveAndSweep(b);
    }
    #endregion
    #region Grid Executor Method
    public void ClearGridFrom(Bubble bubbleFrom) {
        executor.ClearGridFrom(bubbleFrom);
    }

    public void ClearAllBubbleSameWith(Bubble target) {
        executor.ClearAllBubbleSameWith(target);
    }

    public void ClearAllBubbleWithSwipeId(int swipeId) {
        executor.ClearAllBubbleWithSwipeId(swipeId);
    }
    #endregion
    #region Grid Caster Overlap
    // FUNC: Get all bubble are adjacients with this target
    public GridCastResult[] GetAllValidBubblesAround(Bubble b) {
        return matrix.GetAllValidBubblesAround(b);
    }
    public void FetchAllShootableIds(List<int> ids) {
        matrix.FetchAllShootableIds(ids);
    }
    #endregion

    public int GetSpecialBubbleCount() {
        return matrix.GetSpecialBubbleCount();
    }

    public void Effect_Magic(Bubble b, int swipeId) {
        executor.Effect_Magic(b, swipeId);
    }

    public void Effect_Bolt(Bubble b) {
        executor.Effect_Bolt(b);
    }

    public void UpdatePosition() {
        // Drops floaters, adds the fallen count to the score and refreshes the display before the
        // grid repositions.
        int count = executor.SweepFloatBubbles();
        GameSystem.Gameplay.gameSession.UpdateScore(count);
        UISystem.GetPanel<PanelGameplay>().UpdateScore();
        this.mover.UpdatePosition(false);
    }

    public Bubble GetBubbleAt(int index) {
        return this.matrix.GetBubbleAt(index);
    }

    public void Explosion(Bubble bubble) {
        this.executor.Explosion(bubble);
    }

    public void Explosion(int index) {
        this.executor.Explosion(index);
    }
}
