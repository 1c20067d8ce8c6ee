/*
 * Drops three groups of blocks into place layer by layer, then hands control to the level. init
 * resets every block and the counters and enables the component. Update then starts one to five
 * drops at a time from the current layer, with a short random pause between batches and a 0.3
 * second pause between layers. When the last layer is used up, it calls controlStarted on the
 * handler and disables itself. exit sends every block away.
 */
using UnityEngine;

public class BlockDropper : MonoBehaviour 
{
	public LevelHandler handler;
	//three layers of blocks
	public GameBlock[] firstLayer;
	public GameBlock[] secondLayer;
	public GameBlock[] lastLayer;
	
	private int firstLayerCount = 0;
	private int secondLayerCount = 0;
	private int lastLayerCount = 0;
	private int currentCount = 0;
	private float delay = 0;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	//make sure all block is in right position
	public void init()
	{
		foreach(GameBlock block in firstLayer)
		{
			block.init();
		}
		foreach(GameBlock block in secondLayer)
		{
			block.init();
		}
		
		foreach(GameBlock block in lastLayer)
		{
			block.init();
		}
		
		// Remaining drops per layer; currentCount is the index of the next block within the
		// current layer.
		firstLayerCount = firstLayer.Length;
		secondLayerCount = secondLayer.Length;
		lastLayerCount = lastLayer.Length;
		
		currentCount = 0;
		
		delay = 0.3f;
		// Re-enables Update, which disables itself once the last layer has dropped.
		this.enabled = true;
	}
	
	public void exit()
	{
		foreach(GameBlock block in firstLayer)
		{
			block.exit();
		}
		foreach(GameBlock block in secondLayer)
		{
			block.exit();
		}
		
		foreach(GameBlock block in lastLayer)
		{
			block.exit();
		}
	}
	
	void Update () 
	{
		//start dropping blocks
		if(delay <= 0)
		{
			// The integer overload excludes the upper bound, so each batch is 1 to 5 blocks.
			int num = Random.Range(1,6);
			if(firstLayerCount > 0)
			{
				// Never drops past the layer's end: with 3 blocks left and a roll of 5, it drops 3
				// and the count reaches 0.
				num = Mathf.Min(num,firstLayerCount);
				firstLayerCount -= num;
				while(num > 0)
				{
					firstLayer[currentCount].startDrop();
					num--;currentCount ++;
				}
				if(firstLayerCount == 0)
				{
					// The index restarts at 0 because the next layer is a separate array.
					currentCount = 0;
					delay = 0.3f;
				}
				else
				{
					// Pause between batches, from 0 to about 0.14 seconds.
					delay = Random.value/7;
				}
			}
			else if(secondLayerCount > 0)
			{
				num = Mathf.Min(num,secondLayerCount);
				secondLayerCount -= num;
				while(num > 0)
				{
					secondLayer[currentCount].startDrop();
					num--;currentCount ++;
				}
				
				if(secondLayerCount == 0)
				{
					currentCount = 0;
					delay = 0.3f;
				}
				else
				{
					delay = Random.value/7;
				}
			}
			else if(lastLayerCount > 0)
			{
				num = Mathf.Min(num,lastLayerCount);
				lastLayerCount -= num;
				while(num > 0)
				{
					lastLayer[currentCount].startDrop();
					num--;currentCount ++;
				}
				
				if(lastLayerCount == 0)
				{
					// Once the last block has started dropping, the player gets control without
					// waiting for it to land.
					handler.controlStarted();
					this.enabled = false;
				}
				else
				{
					delay = Random.value/7;
				}
			}
		}
		else
		{
			delay -= Time.deltaTime;
		}
	}
}
