/*
 * Runs a fixed chain of steps for the active view. First it checks that the view is a drafting
 * view whose name contains the required marker text. It then maps reinforcement, runs seismic
 * checks on that mapping, and updates parameters and clouds from the checker's beams and issues.
 * Each step feeds the next, and the first step that fails shows its message and makes Run return
 * false.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonBase;
using CommonMethod;
using ErrorCloudReport;
using WelviVio.Controls;
using WelviVio.Revit;
using SeismicCheck;
using WallRebarMapping;

namespace SeismicWallCommands
{
	internal class DraftingViewCommand
	{
		private Document ActiveDocument { get; set; }

		private ExternalCommandData CommandData { get; set; }

		public DraftingViewCommand(Document document, ExternalCommandData commandData)
		{
			this.ActiveDocument = document;
			this.CommandData = commandData;
		}

		/// <summary>
		/// A null elements list is passed to Execute as is.
		/// </summary>
		public bool Run(List<Element> elements = null)
		{
			View activeView = this.ActiveDocument.ActiveView;
			if (!activeView.Name.Contains("装配式墙排版") || !(activeView is ViewDrafting))
			{
				HYMessageBox.Show("当前视图不是装配式墙排版视图，本功能只能在装配式墙排版视图中使用。");
				return false;
			}
			ReinforcementMapper mapper = new ReinforcementMapper(this.ActiveDocument, this.CommandData);
			if (!mapper.Execute(elements))
			{
				HYMessageBox.Show("没有在视图中找到装配式墙排版中的有效墙体！");
				return false;
			}
			SeismicChecker checker = new SeismicChecker(mapper);
			if (!checker.RunChecks())
			{
				HYMessageBox.Show("无法计算正交墙，检查给竖向构件的ADta参数！");
				return false;
			}
			ParameterCloudUpdater updater = new ParameterCloudUpdater(checker.GetBeams(), checker.GetIssues(), mapper.TargetView(), this.ActiveDocument, this.CommandData);
			if (!updater.TryUpdate())
			{
				HYMessageBox.Show("计算保温连接件时出错！");
				return false;
			}
			return true;
		}
	}
}
