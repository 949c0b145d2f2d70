using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SyvaVia.Helpers
{
	/// <summary>
	/// Classe auxiliar para facilitar a execução de operações (Inserir, Alterar, Consultar, Excluir)
	/// </summary>
	public class OperacaoWebHelper
	{
		/// <summary>
		/// The page also serves as the dictionary key for the page-level action, so each operation
		/// holds at most one page action besides its control actions.
		/// </summary>
		private readonly GoPageBase _pagina;
		/// <summary>
		/// Per operation, one action per control; registering the same control again for an
		/// operation replaces its earlier action.
		/// </summary>
		private readonly Dictionary<TipoOperacao, Dictionary<Control, System.Action<object, object, object>>> _acoesOperacao;
		/// <summary>
		/// Default actions waiting for a control to be bound; an entry is removed once bound,
		/// except the page entry, which has no control to bind.
		/// </summary>
		private readonly Dictionary<TipoOperacao, Dictionary<OperacaoWebPadroes, System.Action<Control, object, object, object>>> _pendentesPadrao;

		/// <summary>
		/// Construtor do helper
		/// </summary>
		/// <param name="pagina">Página que está utilizando o helper</param>
		public OperacaoWebHelper(GoPageBase pagina)
		{
			_pagina = pagina;
			_acoesOperacao = new Dictionary<TipoOperacao, Dictionary<Control, System.Action<object, object, object>>>();
			_pendentesPadrao = new Dictionary<TipoOperacao, Dictionary<OperacaoWebPadroes, System.Action<Control, object, object, object>>>();
			ConfigurarPadroes();
		}

		/// <summary>
		/// Encadeia a ligação entre a execução de operações na página e os controles específicos que devem ser manipulados nelas.
		/// </summary>
		/// <param name="controles"></param>
		public void RegistrarControlesPadrao(params KeyValuePair<OperacaoWebPadroes, Control>[] controles)
		{
			foreach (var par in controles)
			{
				var padrao = par.Key;
				var controle = par.Value;
				// Removing from the inner dictionary inside this loop is allowed because only the
				// outer key collection is being enumerated.
				foreach (var op in _pendentesPadrao.Keys)
				{
					// The page default is skipped here even if a control is passed for it; it is
					// bound once below, without a control.
					if (_pendentesPadrao[op].TryGetValue(padrao, out var acao) && padrao != OperacaoWebPadroes.Pagina)
					{
						// Goes through the private overload so the control also receives the three
						// operation arguments.
						Configurar(op, controle, (ctrl, args1, args2, args3) => acao.Invoke(ctrl, args1, args2, args3));
						_pendentesPadrao[op].Remove(padrao);
					}
				}
			}

			// Runs after the control loop, so the page action is configured after them; it is
			// never removed from the pending set, so each call re-registers it under the page key.
			foreach (var op in _pendentesPadrao.Keys)
			{
				if (_pendentesPadrao[op].TryGetValue(OperacaoWebPadroes.Pagina, out var acao))
				{
					// The page action ignores all arguments and only calls ControlarForm for its
					// operation.
					Configurar(op, () => acao.Invoke(null, null, null, null));
				}
			}
		}

		/// <summary>
		/// Every default is registered as pending; none acts until RegistrarControlesPadrao binds a
		/// matching control. A wrong control type for a slot throws an invalid cast, which Aplicar
		/// silences.
		/// </summary>
		private void ConfigurarPadroes()
		{
			// Filtrar
			RegistrarPadrao(TipoOperacao.Filtrar, OperacaoWebPadroes.Id, (ctrl, _, _, _) => ((HiddenField)ctrl).Value = "");
			RegistrarPadrao(TipoOperacao.Filtrar, OperacaoWebPadroes.Operacao, (ctrl, _, _, _) => ((HiddenField)ctrl).Value = "");
			RegistrarPadrao(TipoOperacao.Filtrar, OperacaoWebPadroes.FiltroPainel, (ctrl, _, _, _) => ((Panel)ctrl).Visible = true);
			RegistrarPadrao(TipoOperacao.Filtrar, OperacaoWebPadroes.CadastroPainel, (ctrl, _, _, _) => ((Panel)ctrl).Visible = false);
			// The first argument must be a boxed bool; Filtrar always passes one.
			RegistrarPadrao(TipoOperacao.Filtrar, OperacaoWebPadroes.GridPainel, (ctrl, visible, _, _) => ((Panel)ctrl).Visible = (bool)visible);
			RegistrarPadrao(TipoOperacao.Filtrar, OperacaoWebPadroes.Pagina, (_, _, _, _) => _pagina.ControlarForm(TipoOperacao.Filtrar));

			// Inserir
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.Id, (ctrl, _, _, _) => ((HiddenField)ctrl).Value = "");
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.Operacao, (ctrl, _, _, _) => ((HiddenField)ctrl).Value = "I");
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.SubtituloLabel, (ctrl, _, _, _) => ((Label)ctrl).Text = "Inserir");
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.SubtituloImagem, (ctrl, _, _, _) => ((Image)ctrl).ImageUrl = "~/Imagens/Insert.gif");
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.FiltroPainel, (ctrl, _, _, _) => ((Panel)ctrl).Visible = false);
			// Inserir passes no row, so the register panel is prepared with a parameterless
			// CadastroGo.
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.CadastroPainel, (ctrl, _, _, _) => { new CadastroGo().SetaInsercao((Panel)ctrl); ((Panel)ctrl).Visible = true; });
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.GridPainel, (ctrl, exibirGrid, _, _) => ((Panel)ctrl).Visible = (bool)exibirGrid);
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.InserirBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.AlterarBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.ExcluirBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.GravarBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = true);
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.GravarMaisBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = true);
			RegistrarPadrao(TipoOperacao.Inserir, OperacaoWebPadroes.Pagina, (_, _, _, _) => _pagina.ControlarForm(TipoOperacao.Inserir));

			// Alterar
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.Operacao, (ctrl, _, _, _) => ((HiddenField)ctrl).Value = "U");
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.SubtituloLabel, (ctrl, _, _, _) => ((Label)ctrl).Text = "Alterar");
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.SubtituloImagem, (ctrl, _, _, _) => ((Image)ctrl).ImageUrl = "~/Imagens/Edit.gif");
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.FiltroPainel, (ctrl, _, _, _) => ((Panel)ctrl).Visible = false);
			// The second and third arguments must be a DataRow and an ArrayList or null; the
			// public Aplicar guarantees a non-null row for this operation.
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.CadastroPainel, (ctrl, _, dados, naoLerControles) => { new CadastroGo((DataRow)dados, (ArrayList)naoLerControles).SetaEdicao((Panel)ctrl); ((Panel)ctrl).Visible = true; });
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.GridPainel, (ctrl, exibirGrid, _, _) => ((Panel)ctrl).Visible = (bool)exibirGrid);
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.InserirBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.AlterarBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.ExcluirBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.GravarBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = true);
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.GravarMaisBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Alterar, OperacaoWebPadroes.Pagina, (_, _, _, _) => _pagina.ControlarForm(TipoOperacao.Alterar));

			// Excluir
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.Operacao, (ctrl, _, _, _) => ((HiddenField)ctrl).Value = "D");
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.SubtituloLabel, (ctrl, _, _, _) => ((Label)ctrl).Text = "Excluir");
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.SubtituloImagem, (ctrl, _, _, _) => ((Image)ctrl).ImageUrl = "~/Imagens/Delete.gif");
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.FiltroPainel, (ctrl, _, _, _) => ((Panel)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.CadastroPainel, (ctrl, _, dados, naoLerControles) => { new CadastroGo((DataRow)dados, (ArrayList)naoLerControles).SetaConsulta((Panel)ctrl); ((Panel)ctrl).Visible = true; });
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.GridPainel, (ctrl, exibirGrid, _, _) => ((Panel)ctrl).Visible = (bool)exibirGrid);
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.InserirBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.AlterarBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.ExcluirBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = true);
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.GravarBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.GravarMaisBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Excluir, OperacaoWebPadroes.Pagina, (_, _, _, _) => _pagina.ControlarForm(TipoOperacao.Excluir));

			// Consultar
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.Operacao, (ctrl, _, _, _) => ((HiddenField)ctrl).Value = "C");
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.SubtituloLabel, (ctrl, _, _, _) => ((Label)ctrl).Text = "Consultar");
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.SubtituloImagem, (ctrl, _, _, _) => ((Image)ctrl).ImageUrl = "~/Imagens/SelectedRow.gif");
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.FiltroPainel, (ctrl, _, _, _) => ((Panel)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.CadastroPainel, (ctrl, _, dados, naoLerControles) => { new CadastroGo((DataRow)dados, (ArrayList)naoLerControles).SetaConsulta((Panel)ctrl); ((Panel)ctrl).Visible = true; });
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.GridPainel, (ctrl, exibirGrid, _, _) => ((Panel)ctrl).Visible = (bool)exibirGrid);
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.InserirBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = true);
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.AlterarBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = true);
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.ExcluirBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = true);
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.GravarBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.GravarMaisBotao, (ctrl, _, _, _) => ((Image)ctrl).Visible = false);
			RegistrarPadrao(TipoOperacao.Consultar, OperacaoWebPadroes.Pagina, (_, _, _, _) => _pagina.ControlarForm(TipoOperacao.Consultar));
		}

		/// <summary>
		/// Registering the same operation and slot twice keeps only the last action.
		/// </summary>
		private void RegistrarPadrao(TipoOperacao operacao, OperacaoWebPadroes padrao, System.Action<Control, object, object, object> acao)
		{
			if (!_pendentesPadrao.ContainsKey(operacao))
			{
				_pendentesPadrao[operacao] = new Dictionary<OperacaoWebPadroes, System.Action<Control, object, object, object>>();
			}
			_pendentesPadrao[operacao][padrao] = acao;
		}

		/// <summary>
		/// Realiza as operações registradas para a operação de filtrar.
		/// </summary>
		public void Filtrar(bool exibirGrid) => Aplicar(TipoOperacao.Filtrar, exibirGrid);

		/// <summary>
		/// Realiza as operações registradas para a operação de inserir.
		/// </summary>
		public void Inserir(bool exibirGrid) => Aplicar(TipoOperacao.Inserir, exibirGrid);

		/// <summary>
		/// Executa um conjunto de ações definidas para uma determinada operação.    
		/// Cada ação corresponde a um controle da interface que deve ser manipulado com base no tipo de operação e na linha de dados informada.    
		/// Caso um controle esteja com os parâmetros não configurados, ele será ignorado silenciosamente com um 'catch'.    
		/// A current implementação é simples e propícia para falhar silenciosamente, ela não verifica detalhadamente cada ação,    
		/// então falhas podem passar despercebidas durante o uso nas páginas.
		/// </summary>
		/// <param name="operacao">A operação a ser aplicada (Inserir, Alterar, Excluir ou Consultar).</param>
		/// <param name="dados">A linha de dados associada à operação, usada principalmente nas operações de edição, exclusão e consulta.</param>
		/// <exception cref="ArgumentException">A operação não pode ser Filtrar</exception>
		/// <exception cref="ArgumentNullException">Operações de Inserir não necessitam de cadastro entretanto Alterar, Consultar e Excluir devem forncer uma linha para servir de anterior ou exibição.</exception>
		public void Aplicar(TipoOperacao operacao, bool exibirGrid, DataRow dados, ArrayList naoLerControles = null)
		{
			// The enum default is rejected as well, so an unset operation never runs actions.
			if (operacao == TipoOperacao.Filtrar || operacao == default(TipoOperacao))
				throw new System.ArgumentException("Operação inválida");
			if (dados == null && operacao != TipoOperacao.Filtrar)
				throw new System.ArgumentNullException("Fonte de dados não encontrada");
			// The casts to object select the private overload instead of recursing into this one.
			Aplicar(operacao, (object)exibirGrid, (object)dados, (object)naoLerControles);
		}

		/// <summary>
		/// Actions run in dictionary order; any exception is swallowed so one misconfigured control
		/// does not stop the others. An operation with nothing configured does nothing.
		/// </summary>
		private void Aplicar(TipoOperacao operacao, object args1 = null, object args2 = null, object args3 = null)
		{
			if (_acoesOperacao.TryGetValue(operacao, out var acoesDoTipo))
			{
				foreach (var acao in acoesDoTipo.Values)
				{
					try
					{
						acao(args1, args2, args3);
					}
					catch { }
				}
			}
		}

		/// <summary>
		/// Configura uma ação para ser chamada quanto a página for processar o tipo de operação informada: (Inserir, Alterar, Consultar, Excluir, Filtrar)
		/// </summary>
		/// <param name="operacao">O tipo de operação</param>
		/// <param name="acao">A ação a ser executada</param>
		public void Configurar(TipoOperacao operacao, System.Action acao)
		{
			InstanciarOperacao(operacao);
			// Uses the page as the key, so this replaces any earlier page action for the
			// operation, including the default bound by RegistrarControlesPadrao.
			_acoesOperacao[operacao][_pagina] = (args1, args2, args3) => acao();
		}

		/// <summary>
		/// Configura uma ação para ser chamada quanto a página for processar o tipo de operação informada: (Inserir, Alterar, Consultar, Excluir, Filtrar)
		/// </summary>
		/// <typeparam name="T">Tipo de controle, ex: TextBox, DropDownList</typeparam>
		/// <param name="operacao">O tipo de operação</param>
		/// <param name="controle">O controle a ser manipulado</param>
		/// <param name="acao">A ação a ser executada. O primeiro parametro é o controle, os demais parametros são relacionados a operação, dependendo do contexto eles podem ser nulos</param>
		public void Configurar<T>(TipoOperacao operacao, T controle, System.Action<T> acao) where T : System.Web.UI.Control
		{
			InstanciarOperacao(operacao);
			// The operation arguments are discarded; the action only receives the control.
			_acoesOperacao[operacao][controle] = (args1, args2, args3) => acao(controle);
		}

		private void Configurar<T>(TipoOperacao operacao, T controle, System.Action<T, object, object, object> acao) where T : System.Web.UI.Control
		{
			InstanciarOperacao(operacao);
			_acoesOperacao[operacao][controle] = (args1, args2, args3) => acao(controle, args1, args2, args3);
		}

		private void InstanciarOperacao(TipoOperacao operacao)
		{
			if (_acoesOperacao.ContainsKey(operacao))
				return;
			_acoesOperacao[operacao] = new Dictionary<Control, System.Action<object, object, object>>();
		}

		/// <summary>
		/// Valida se uma operação possui determinado campo associado
		/// </summary>
		/// <typeparam name="T">Tipo de controle, ex: TextBox, DropDownList</typeparam>
		/// <param name="operacao">O tipo de operação</param>
		/// <param name="controle">O controle a ser manipulado</param>
		/// <returns></returns>
		public bool CampoConfigurado<T>(TipoOperacao operacao, T controle) where T : System.Web.UI.Control
		{
			return _acoesOperacao.TryGetValue(operacao, out var dict) && dict.ContainsKey(controle);
		}

		/// <summary>
		/// Remove a associação da operação informada com o controle fornecido
		/// </summary>
		/// <typeparam name="T">Tipo de controle, ex: TextBox, DropDownList</typeparam>
		/// <param name="operacao">O tipo de operação</param>
		/// <param name="controle">O controle que não será mais manipulado</param>
		public void RemoverCampo<T>(TipoOperacao operacao, T controle) where T : System.Web.UI.Control
		{
			if (_acoesOperacao.TryGetValue(operacao, out var dict))
			{
				dict.Remove(controle);
			}
		}

		/// <summary>
		/// Remove todas as configurações de ações para um determinado tipo de operação (ex: Filtrar, Inserir, etc.).
		/// </summary>
		/// <param name="operacao">O tipo de operação.</param>
		public void Limpar(TipoOperacao operacao)
		{
			// Pending defaults are kept, so a later RegistrarControlesPadrao can still bind the
			// unbound ones for this operation.
			_acoesOperacao.Remove(operacao);
		}

		/// <summary>
		/// Reseta as operações e configurações do helper para o estado inicial.
		/// </summary>
		public void LimparTodos()
		{
			// Clearing the pending defaults too means RegistrarControlesPadrao binds nothing after
			// this, since they are only built in the constructor.
			_acoesOperacao.Clear();
			_pendentesPadrao.Clear();
		}

		/// <summary>
		/// Lista o id de todos os controles registredos para uma operação
		/// </summary>
		/// <param name="operacao"></param>
		/// <returns></returns>
		public List<string> ListarCampos(TipoOperacao operacao)
		{
			if (_acoesOperacao.TryGetValue(operacao, out var dict))
			{
				// Includes the page key's ID when a page action is configured.
				return dict.Keys.Select(c => c.ID).ToList();
			}
			return new List<string>();
		}
	}
}	
