/*
 * List adapter for a multiple-choice question. Each row shows one choice's display name and passes
 * its position to QuestionsActivity.listView_ItemClick when tapped. Row ids are simply the
 * positions.
 */
using Android.Views;
using Android.Widget;
using AddictionFree.Model;

namespace AddictionFree.Droid.Helpers
{
	public class QuestionChoiceAdapter : BaseAdapter
	{
		private readonly QuestionsActivity activity;
		private readonly MultipleChoiceQuestion.ChoiceOption[] choices;

		public QuestionChoiceAdapter(QuestionsActivity activity, MultipleChoiceQuestion.ChoiceOption[] choices)
		{
			this.activity = activity;
			this.choices = choices;
		}

		public override int Count => choices.Length;

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A fresh row is inflated on every call, and its click handler captures this call's
			// position.
			var row = activity.LayoutInflater.Inflate(Resource.Layout.question_choice_row, parent, false);
			row.FindViewById<TextView>(Resource.Id.choiceText).Text = choices[position].DisplayName;
			row.Click += (o, e) => activity.listView_ItemClick(position);
			return row;
		}
	}
}
