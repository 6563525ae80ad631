using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace MelteRio
{
	/// <summary>
	/// Логика панели ViewSetRandomColors: каждый цвет получает свою долю выбранных объектов,
	/// взятых в случайном порядке
	/// </summary>
	public class ModelSetRandomColors
	{
		private static readonly Random random = new Random();
		/// <summary>Выбранные объекты</summary>
		private ObjectId[] selected = new ObjectId[0];

		/// <summary>Набор цветов</summary>
		public List<System.Drawing.Color> Colors { get; } = new List<System.Drawing.Color>();
		/// <summary>Доли цветов, параллельно Colors</summary>
		public List<double> Percents { get; } = new List<double>();
		/// <summary>Число выбранных объектов</summary>
		public int AllCount => selected.Length;

		/// <summary>Выбрать объекты в AutoCAD; возвращает текст для подписи с их числом</summary>
		public string SelectObjects()
		{
			var result = Application.DocumentManager.MdiActiveDocument.Editor.GetSelection();
			selected = result.Status == PromptStatus.OK ? result.Value.GetObjectIds() : new ObjectId[0];
			return selected.Length > 0 ? "Выбрано объектов: " + selected.Length : "Объекты не выбраны";
		}

		/// <summary>
		/// Раскрасить выбранные объекты: цвет i получает объекты от округлённой суммы долей до него
		/// до округлённой суммы с ним, так что доли округляются и все объекты раскрашены
		/// </summary>
		public void SetColors()
		{
			var objects = selected.OrderBy(id => random.Next()).ToArray();
			double sum = Percents.Sum();
			double before = 0;
			int start = 0;

			var doc = Application.DocumentManager.MdiActiveDocument;
			using (var tr = doc.TransactionManager.StartTransaction())
			{
				for (int i = 0; i < Colors.Count; i++)
				{
					before += Percents[i];
					int end = (int)Math.Round(objects.Length * before / sum, MidpointRounding.AwayFromZero);
					var color = Autodesk.AutoCAD.Colors.Color.FromRgb(Colors[i].R, Colors[i].G, Colors[i].B);
					for (; start < end; start++)
					{
						var entity = (Entity)tr.GetObject(objects[start], OpenMode.ForWrite);
						entity.Color = color;
					}
				}
				tr.Commit();
			}
		}
	}
}
