/*
 * Holds the chosen vote and question for a survey screen and sends them. Each vote choice stores
 * the value and enables the button. TapButton stores the question and starts SendVote without
 * awaiting it, and SendVote shows a loader, sends through the interactor and closes the page
 * whatever the result.
 */
using System;
using System.Threading.Tasks;

namespace NewLoyalty.Questions
{
    public class QuestionPresenter
    {
        InterfaceQuestion view;
        QuestionInteractor interactor;
        string voto;
        NewLoyalty.Models.AppConfig.Question question;

        public QuestionPresenter(InterfaceQuestion view)
        {
            this.view = view;
            interactor = new QuestionInteractor();
        }

        public void OnViewReady(string voto)
        {
            this.voto = voto;
            view.EnableButton(true);
        }

        public void SetVoto(string voto){
            this.voto = voto;
            view.EnableButton(true);
        }

        public void TapButton(NewLoyalty.Models.AppConfig.Question question){
            this.question = question;
            this.SendVote().ContinueWith(arg => { });
        }

        public async Task<QuestionResponse> SendVote()
        {
            view.Loader(true);

            var response = await interactor.SendVote(question, voto);
            
            view.Loader(false);

            view.ClosePage();
            return response;
        }
    }
}
