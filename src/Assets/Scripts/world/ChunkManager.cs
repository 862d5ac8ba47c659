using System;
using UnityEngine;

/// <summary>
/// This is the "core" script of chunkwise world generation.
/// The algorithm is basically:
/// Imagine x and y-axis, choose a center.
/// Now imagine a circle with the choosen center and a certain radius,
/// if a chunk is inside that circle (means, took the middle point of a chunk as reference) - generate it.
/// </summary>
[Serializable]
public class ChunkManager : MonoBehaviour {
	
	private int seed = 123;
	private String seedString = String.Empty;
	private bool seedSelected;
	
	//change the var for the size of the world
	private Transform[] chunks;
	
	public Transform chunk;
	private float radius;
	public int loop = 15;
	public int cDist = 2;
	private Vector2 centerPos = new Vector2(0.0f,0.0f);
	
	public Vector3 chunkSize = new Vector3 (30.0f, 100.0f, 30.0f);
	
	private int lastFrame;
	private int chunksLeft;
	public int chunksPerFrame = 1;
	public int buff = 1;
	
	public Generator gen;
	public Transform player;
	public int startHeight;
	private float rSpeed = 30.0f;
	
	public virtual void Update () {
		if(this.seedSelected) {
			//generate world:
			this.spawnChunks();
			//Move center of world:
			this.moveCenter();
		}
	}
	
	//builds new chunks
	public virtual void spawnChunks () {
		var xPeek = this.centerPos.x / this.chunkSize.x;
		var zPeek = this.centerPos.y / this.chunkSize.z;
		var go = this.canGen();
		
		//Determing the size of x-Axis and z-Axis to spawn chunks:
		var chunkCounter = 0;
		// chunks is a flat (2*loop)² grid in row-major order, z then x, relative to the center.
		// chunkCounter advances for every cell, even cells outside the radius, so each slot stays
		// tied to its grid position.
		for(var z = (int)(zPeek - this.loop); z < zPeek + this.loop && go != false; z++) {
			for(var x = (int)(xPeek - this.loop); x < xPeek + this.loop && go != false; x++) {
				var pos = new Vector2(x * this.chunkSize.x,z * this.chunkSize.z);
				// Only cells inside the growing radius are built. The world therefore fills
				// outward from the center over several frames.
				if(go && Vector2.Distance(pos,this.centerPos) <= this.radius) {
					if(this.chunks[chunkCounter]) {
						//update chunk mesh if player moves to next chunk
						var chunkPos = this.chunks[chunkCounter].position;
						var mesh = this.chunks[chunkCounter].GetComponent<MeshFilter>().mesh;
						var col = this.chunks[chunkCounter].GetComponent<MeshCollider>().sharedMesh;
						
						// Only chunks within cDist chunk widths of the center get a collider mesh.
						// col != mesh skips chunks that already have it.
						if(chunkPos.x <= (this.chunkSize.x * this.cDist) + this.centerPos.x &&
						chunkPos.z <= (this.chunkSize.z * this.cDist) + this.centerPos.y &&
						chunkPos.x >= (-this.chunkSize.x * this.cDist) + this.centerPos.x &&
						chunkPos.z >= (-this.chunkSize.z * this.cDist) + this.centerPos.y &&
						col != mesh) {
							this.chunks[chunkCounter].GetComponent<MeshCollider>().sharedMesh = mesh;
							go = this.canGen();
						}
						
						mesh = null;
						col = null;
					} else {
						this.chunks[chunkCounter] = (Transform)Instantiate(this.chunk, new Vector3(x * this.chunkSize.x, 0, z * this.chunkSize.z), Quaternion.identity);
						gen.generateChunk(this.chunks[chunkCounter].position,this.chunks[chunkCounter].GetComponent<MeshFilter>().mesh, this.chunkSize, this.seed);
						go = this.canGen();
					}
				}
				chunkCounter += 1;
			}
		}
		
		//increase radius if there's still a free slot between player and old radius:
		if(go)
			this.radius += this.rSpeed;
	}
	
	//moves the center of the world:
	public virtual void moveCenter () {
		var xDif = this.transform.position.x - this.centerPos.x;
		var zDif = this.transform.position.z - this.centerPos.y;
		
		//calculate distance to determin if we moved to another chunk or not:
		if(!(Mathf.Abs(xDif) >= chunkSize.x))
			xDif = 0;
		else if(!(xDif >= 0))
			xDif = -1;
		else
			xDif =  1;
		if(!(Mathf.Abs(zDif) >= this.chunkSize.z))
			zDif = 0;
		else if(!(zDif >= 0))
			zDif = -1;
		else
			zDif = 1;
		
		if(!(xDif == 0 && zDif == 0)) {
			//move the chunks array:
			var start = zDif * this.loop * 2 + xDif;
			var dim = this.loop*2;
			var len = dim * dim;
			var initial = 0;
			var end = len;
			var step = 1;
			// Iterate forward when reading ahead (start > 0) and backward otherwise, so each
			// source slot is read before it is overwritten.
			if(!(start > 0)) {
				initial = len - 1;
				end = -1;
				step = -1;
			}
			
			for(int i = initial; i != end; i += step) {
				//create/destroy chunks:
				if(i < start || i >= (len + start) || ((xDif < 0) && i%(dim) == dim -1 ) || ((xDif > 0) && i%(dim) == 0)) {
					if(this.chunks[i]) {
						Destroy(this.chunks[i].gameObject);
						this.chunks[i] = null;
					}
				}
				
				// Leading-edge cells are left null so spawnChunks builds them.
				if(i < -start || i >= (len - start) || ((xDif < 0) && i%(dim) == 0 ) || ((xDif > 0) && i%(dim) == dim -1)) {
					this.chunks[i] = null;
				} else {
					this.chunks[i] = this.chunks[(int)(i + start)];
				}
			}
			this.centerPos += new Vector2(xDif * this.chunkSize.x,zDif * this.chunkSize.z);
			// Filling restarts from the new center outward.
			this.radius = 0;
			
			//clean memory:
			GC.Collect();
			Resources.UnloadUnusedAssets();
		}
	}
	
	//checks if a new chunk can be generated:
	public virtual bool canGen() {
		bool canGenerate;
		// Returns true for chunksPerFrame + 1 calls per window, then false until Time.frameCount
		// passes lastFrame. Example: chunksPerFrame = 1, buff = 1, opening at frame 10: two calls
		// return true, then false through frame 11.
		if(this.lastFrame < Time.frameCount || this.chunksLeft != 0) {
			if(this.lastFrame < Time.frameCount) {
				this.lastFrame = Time.frameCount + this.buff;
				this.chunksLeft = this.chunksPerFrame;
			} else {
				this.chunksLeft -= 1;
			}
			canGenerate = true;
		} else {
			canGenerate = false;
		}
		return canGenerate;
	}
	
	public virtual void OnGUI() {
		if(!this.seedSelected) {
			this.seedString = GUI.TextField(new Rect(Screen.width / 2,0,Screen.width / 2,30), seedString, 9);
			if(GUI.Button(new Rect(0,0,Screen.width / 2,30),"Generate")){
				if(this.seedString != String.Empty){
					// Int32.Parse throws on text that is not an integer. The 9-character field
					// limit keeps any digit string within int range.
					this.seed = Int32.Parse(this.seedString);
				} else {
					this.seed = UnityEngine.Random.Range(-10000,10000);
				}
				// The grid is allocated only here, and Update does nothing until seedSelected is
				// set.
				this.chunks = new Transform[this.loop * 2 * (this.loop * 2)];
				this.seedSelected = true;
				
				var StartX = 0;
				gen.seed = this.seed;
				// Steps the spawn x by one chunk width until the terrain reaches startHeight.
				while(gen.getHeight( StartX, 0 ) < this.startHeight) {
					StartX = (int)(StartX + this.chunkSize.x);
				}
				float StartY = gen.getHeight(StartX, 0) + 15;
				if(gen.blockIndex.topDown == true) StartY = 1.5f;
				this.player.transform.position = new Vector3(StartX, StartY, 0); 
		
				this.centerPos.x = StartX; 
			}
		}
	}

}
