/*
 * Fills a 9 by 9 grid, where 0 marks an empty cell, by a depth-first walk that gives each empty
 * cell it reaches a random value from 0 to 5, usually different from the cell it came from.
 * SwapArray resets the static arrays it shares with DepthFirstSearch, links each of the 81 cells
 * to its up, down, left and right neighbors, starts the walk at the first nonzero cell (cell 0 if
 * none), and copies Res back into a new grid.
 */
using System;
using UnityEngine;

public class DFS
{
	public DFS(){}
	static bool[,] c = new bool[81, 81];	//定义连通图
	static int[] Res = new int[81];	    //存储结果
	static int[] Trace = new int[81];
	static bool[] Free = new bool[81];	        //存储每个点被访问与否，false为访问过

	public static int[,] SwapArray(int[,] arr)
	{
		int[] input_new_matrix = new int[9 * 9];
		for (int i = 0; i < 9; i++)//转换为一维数组
		{
			for (int j = 0; j < 9; j++)
			{
				input_new_matrix[i * 9 + j] = arr[i, j];
			}
		}
		for (int i = 0; i < 81; i++)
		{
			Res[i] = input_new_matrix[i];
		}
		for (int i = 0; i < 81; i++)
		{
			if (input_new_matrix[i] == 0)
				Free[i] = true;
			else
				Free[i] = false;
		}
		for (int i = 0; i < 81; i++)
		{
			for (int j = 0; j < 81; j++)
			{
				c[i, j] = false;
			}
		}
		for (int i = 0; i < 81; i++)//边缘线
		{
			int row = i / 9, col = i % 9;
			int downFlag = (row + 1) * 9 + col, upFlag = (row - 1) * 9 + col,
			rightFlag = row * 9 + col + 1, leftFlag = row * 9 + col - 1;
			if (upFlag >= 0 && upFlag < 9 * 9)
				c[i, upFlag] = true;
			if (downFlag >= 0 && downFlag < 9 * 9)
				c[i, downFlag] = true;
			// The column checks stop side links wrapping across rows: without them cell 8, at row
			// 0 column 8, would link to cell 9 at the start of row 1.
			if (col < 8 && rightFlag >= 0 && rightFlag < 9 * 9)
				c[i, rightFlag] = true;
			if (col > 0 && leftFlag >= 0 && leftFlag < 9 * 9)
				c[i, leftFlag] = true;
		}
        int flag = 0;
        for (int i = 0; i < 81; i++)//在9*9的谜题里找到任意一个数字，开始dfs
        {
            if (input_new_matrix[i] > 0)
            {
                flag = i;
                break;
            }
        }
		DepthFirstSearch(flag);
		
		int[,] new_input_matrix = new int[9, 9];
		for (int i = 0; i < 9; i++)//变回9*9
		{
			for (int j = 0; j < 9; j++)
			{
				new_input_matrix[i, j] = Res[i * 9 + j];
			}
		}


		return new_input_matrix;//返回经过变换的数组
	}

	/*深度优先遍历*/
	static void DepthFirstSearch(int u)//u是起点
	{
		Free[u] = false;
		for (int i = 0; i < 81; i++)
		{
			// Only empty cells are entered, so given numbers block the walk and empty cells walled
			// off from the start by them stay 0.
			if (Free[i] && c[u, i])
			{
				Res[i] = genOtherNumber(Res[u]);
				DepthFirstSearch(i);
			}
		}
	}

	//其他数字生成
	static int genOtherNumber(int u)
	{
		int res;
		int[] num = new int[] { 0, 1, 2, 3, 4, 5};
		int index = UnityEngine.Random.Range(0,num.Length);
		res = num[index];
		int _count = 0;
		// Redraws while the pick equals u, at most 20 times; if every draw matched, the first
		// pick, equal to u, is returned.
		while (_count < 20)
		{
			if (num[index] == u)
				index = UnityEngine.Random.Range(0,num.Length);
			else
			{
				res = num[index];
				break;
			}
			++_count;
		}
		return res;
	}

}
