using System.Collections.Generic;
using static Utils;
using UnityEngine;

public class BubbleGridCaster {

    public class Builder {

        private BubbleGridCaster caster;

        public Builder() {
            this.caster = new BubbleGridCaster();
            // Seven slots cap one overlap query at seven hits; the slots are reused across calls,
            // so a returned array is overwritten by the next query.
            this.caster.castResults = new QuickPhysCaster[7];
            for (int i=0; i<this.caster.castResults.Length; i++) {
                this.caster.castResults[i] = new QuickPhysCaster(-1, 0f, Vector3.zero);
            }
        }
        
        public BubbleGridCaster Build() {
            return this.caster;
        }

        public BubbleGridCaster.Builder InitInfo(BubbleGridManager manager) {
            this.caster.matrix = manager.matrix;
            return this;
        }

    }

    private QuickPhysCaster[] castResults;
    private BubbleGridMatrix matrix;

    private List<Bubble> bubbleCache = new List<Bubble>();

    /// <summary>
    /// The same array is returned on every call; slots past the last hit keep id -1, so callers
    /// must check isValid instead of the length. sizeRatio is not read.
    /// </summary>
    public QuickPhysCaster[] OverlapCircle(Vector3 point, float sizeRatio = 1.0f) {
        for (int i=0; i<castResults.Length; i++) {
            castResults[i].EmptyResult();
        }

        List<Bubble> bubbleList = matrix.bubbleList;
        int resultCount = 0;
        int resultLength = castResults.Length;

        // loop all of the bubbles are in the target box, do not worry about 
        // the performance, because the amount of bubbles in the matrix can
        // not exceed 75 bubbles.

        float sizeSquared = matrix.BubblePhysicSize;

        for (int i=0; i<bubbleList.Count; i++) {
            if (bubbleList[i] == null) continue;
            // The id stored is the position in bubbleList, which is the grid index, since empty
            // cells stay in the list as null.
            if (Math.CheckDistanceOutMagnitudeOptimized(point - bubbleList[i].transform.position, sizeSquared, out float squareDist)) {
                castResults[resultCount].id = i;
                // distRatio is the distance as a fraction of the bubble size, e.g. a squared
                // distance of 0.25 with size 1 gives 0.5.
                castResults[resultCount].distRatio = Mathf.Sqrt(squareDist) / matrix.BubblePhysicSize;
                castResults[resultCount].otherPosition = bubbleList[i].transform.position;
                resultCount += 1;

                // limit the amount of bubbles that we can caught.
                // at the same time point, we can only catch 7 bubbles
                if (resultCount >= resultLength) break;
            }
        }
        return castResults;
    }

    public QuickPhysCaster[] OverlapCircleOptimized(Vector3 point, float sizeRatio = 1.0f) {
        for (int i=0; i<castResults.Length; i++) {
            castResults[i].EmptyResult();
        }

        List<Bubble> bubbleList = matrix.bubbleList;
        int resultCount = 0;
        int resultLength = castResults.Length;

        // loop all of the bubbles are in the target box, do not worry about 
        // the performance, because the amount of bubbles in the matrix can
        // not exceed 75 bubbles.

        float sizeSquared = matrix.BubblePhysicSize;
        float tempSquaredDist;
        // Holds the inverse of the size, so the multiply below matches the divide in
        // OverlapCircle.
        float squareGridSize = 1f / matrix.BubblePhysicSize;

        bubbleCache.Clear();
        // Only the neighbours of the point's cell are tested, not the whole list.
        GridCastResult[] results = matrix.GetAllBubblesAdjacient(point, true);

        foreach (GridCastResult castRes in results) {
            if (castRes.isValid) {
                if (Math.CheckDistanceOutMagnitudeOptimized(point - matrix.GetBubbleAt(castRes.index).transform.position, sizeSquared, out tempSquaredDist)) {
                    castResults[resultCount].id = castRes.index;
                    castResults[resultCount].distRatio = Mathf.Sqrt(tempSquaredDist) * squareGridSize;
                    castResults[resultCount].otherPosition = matrix.GetBubbleAt(castRes.index).transform.position;
                    resultCount += 1;

                    // limit the amount of bubbles that we can caught.
                    // at the same time point, we can only catch 7 bubbles
                    if (resultCount >= resultLength) break;
                }
            }
        }

        return castResults;
    }
}
